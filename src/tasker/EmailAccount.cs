/*
 * Holds one SMTP account, which the scheduler finds by name; the port stays 25 unless the XML sets
 * one.
 */
namespace tasker
{
    /// <summary>
    /// User SMTP account
    /// </summary>
    public class EmailAccount
    {
        public string name;
        public string server;
        public int port = 25;
        public bool ssl;
        public string user;
        public string password;
        public string address;
    }
}
