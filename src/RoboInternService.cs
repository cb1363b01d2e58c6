/*
 * Runs as a Windows service that, on start, finds a config folder, reads app settings and the
 * task, email, ODBC and FTP configurations, and hands them to a Scheduler. The config folder is
 * the "config" folder under the parent of the executable's directory, or a RoboIntern config
 * folder under the user's documents if only that one exists. A reboot check based on system up
 * time sets a startup flag for the scheduler. OnStop stops the scheduler, and each stage is logged
 * through the utility library.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.ServiceProcess;
using tasker;
using System.Xml.Serialization;

namespace RoboInternService
{
    /// <summary>
    /// Service handler for checking user defined task and act accordingly
    /// </summary>
    public partial class RoboInternService : ServiceBase
    {
        /// <summary>
        /// These static lists are replaced as a whole in OnStart and then given to the scheduler as
        /// the same list instances.
        /// </summary>
        public static AppSettings appSettings = new AppSettings();
        public static List<TaskConfig> userTasks = new List<TaskConfig>();
        public static List<EmailAccount> userEmailAccounts = new List<EmailAccount>();
        public static List<ODBCConnection> userODBCAccounts = new List<ODBCConnection>();
        public static List<FTPConnection> userFTPAccounts = new List<FTPConnection>();

        private XmlSerializer xs;

        MethodLibary methods = new MethodLibary();
        UtilLibrary utils = new UtilLibrary();
        Scheduler scheduler = new Scheduler();

        /// <summary>
        /// Service path
        /// </summary>
        private string appSettingsPath = "";


        /// <summary>
        /// RoboIntern service init
        /// </summary>
        public RoboInternService()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Service start event
        /// </summary>
        /// <param name="args">Service parameters</param>
        protected override void OnStart(string[] args)
        {
            //initial settings
            appSettingsPath = Path.GetDirectoryName(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location)) + @"\config\";
            // The documents-folder path is used only when the default folder is missing and the
            // alternative exists; otherwise the default stays even if absent.
            if (!Directory.Exists(appSettingsPath) && Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\RoboIntern\config\"))
            {
                appSettingsPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\RoboIntern\config\";
            }
            appSettings = utils.readAppSettings(appSettingsPath);
            // A configsPath containing "(same as" is treated as a pointer to the settings folder
            // itself.
            if (appSettings.configsPath.Contains("(same as"))
            {
                appSettings.configsPath = appSettingsPath;
            }
            utils.writeToLogFile(appSettings, DateTime.Now.ToString() + ": " + "RoboInternService: App configs read");

            //get all tasks
            userTasks = utils.readConfigs(appSettings, false);
            userEmailAccounts = utils.readEmailConfigs(appSettings);
            userODBCAccounts = utils.readODBCConfigs(appSettings);
            userFTPAccounts = utils.readFTPConfigs(appSettings);
            utils.writeToLogFile(appSettings, DateTime.Now.ToString() + ": " + "RoboInternService: Task configs read");

            //check if computer was just rebooted - by assuming a reboot occurred if server has been up for less than 5 minutes
            bool isStartupRun = false;
            System.Diagnostics.PerformanceCounter upTime = new System.Diagnostics.PerformanceCounter("System", "System Up Time");
            // This first sample is discarded because a PerformanceCounter's first NextValue call
            // can return 0; the second call reads the actual up time in seconds.
            upTime.NextValue();
            // Under 300 seconds (5 minutes) counts as a fresh boot, e.g. 120 seconds sets
            // isStartupRun, 400 does not.
            if (upTime.NextValue() < 300)
            {
                isStartupRun = true;
            }


            //set the scheduler running, start process
            scheduler.appSettings = appSettings;
            scheduler.userTasks = userTasks;
            scheduler.userEmailAccounts = userEmailAccounts;
            scheduler.userODBCAccounts = userODBCAccounts;
            scheduler.userFTPAccounts = userFTPAccounts;
            scheduler.startupRun = isStartupRun;
            scheduler.serviceRun = true;
            scheduler.startScheduler();
            utils.writeToLogFile(appSettings, DateTime.Now.ToString() + ": " + "RoboInternService: Scheduler started");
        }

        /// <summary>
        /// Service stop event
        /// </summary>
        protected override void OnStop()
        {
            scheduler.stopScheduler();
            utils.writeToLogFile(appSettings, DateTime.Now.ToString() + ": " + "RoboInternService: Scheduler stopped");
        }
    }

    static class Program
    {
        /// <summary>
        ///  Service main process
        /// </summary>
        static void Main()
        {
            // Run blocks while the service control manager drives OnStart and OnStop.
            ServiceBase.Run(
                new ServiceBase[] 
					{ 
						new RoboInternService()
					}
                );
        }
    }
}
