namespace tasker
{
    /// <summary>
    /// User FTP account
    /// </summary>
    public class FTPConnection
    {
        public string name;
        public string url;
        public string user;
        public string password;
    }
}
