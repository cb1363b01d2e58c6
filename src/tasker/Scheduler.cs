using System.Collections.Generic;
using System.Threading;

namespace tasker
{
    /// <summary>
    /// Checks the user tasks once a minute
    /// </summary>
    public class Scheduler
    {
        public AppSettings appSettings;
        public List<TaskConfig> userTasks;
        public List<EmailAccount> userEmailAccounts;
        public List<ODBCConnection> userODBCAccounts;
        public List<FTPConnection> userFTPAccounts;
        public bool startupRun;
        public bool serviceRun;

        private Timer timer;

        public void startScheduler()
        {
            timer = new Timer(checkTasks, null, 0, 60000);
        }

        public void stopScheduler()
        {
            timer.Dispose();
        }

        private void checkTasks(object state)
        {
        }
    }
}
