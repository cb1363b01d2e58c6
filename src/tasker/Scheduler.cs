/*
 * Runs the tasks on a timer that fires at once and then every 60 seconds, counting ticks in
 * minutes. Tick zero runs only startup tasks, and only when startupRun is set. Later ticks run
 * each task whose interval divides the tick count. A run does the query, upload and email steps in
 * order, looks up accounts by name and logs one done or failed line. The public lists and settings
 * must be filled before startScheduler is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
        private int minutes;
        MethodLibary methods = new MethodLibary();
        UtilLibrary utils = new UtilLibrary();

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
            foreach (TaskConfig task in userTasks)
            {
                // For example, at tick 30 a task with interval 15 runs, while one with interval 0
                // never runs on a schedule; interval tasks never run at tick zero.
                if (minutes == 0 ? startupRun && task.runAtStartup : task.intervalMinutes > 0 && minutes % task.intervalMinutes == 0)
                {
                    runTask(task);
                }
            }
            minutes++;
        }

        private void runTask(TaskConfig task)
        {
            // An exception from any step skips the later steps of this task only; the other tasks
            // in the same tick still run.
            try
            {
                if (!string.IsNullOrEmpty(task.sql))
                {
                    // First throws when no account has the given name, and the catch logs that as
                    // a failure.
                    methods.queryToCsv(userODBCAccounts.First(account => account.name == task.odbcConnection), task.sql, task.file);
                }
                if (!string.IsNullOrEmpty(task.ftpConnection))
                {
                    methods.uploadFile(userFTPAccounts.First(account => account.name == task.ftpConnection), task.file);
                }
                if (!string.IsNullOrEmpty(task.emailAccount))
                {
                    methods.emailFile(userEmailAccounts.First(account => account.name == task.emailAccount), task.emailTo, task.name, task.file);
                }
                utils.writeToLogFile(appSettings, DateTime.Now.ToString() + ": " + "Task done: " + task.name);
            }
            catch (Exception e)
            {
                utils.writeToLogFile(appSettings, DateTime.Now.ToString() + ": " + "Task failed: " + task.name + ": " + e.Message);
            }
        }
    }
}
