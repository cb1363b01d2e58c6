namespace tasker
{
    /// <summary>
    /// User task: query to a file, upload it, email it
    /// </summary>
    public class TaskConfig
    {
        public string name;
        public bool active = true;
        public bool runAtStartup;
        public int intervalMinutes;
        public string odbcConnection;
        public string sql;
        public string file;
        public string ftpConnection;
        public string emailAccount;
        public string emailTo;
    }
}
