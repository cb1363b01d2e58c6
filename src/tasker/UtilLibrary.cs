/*
 * Loads the settings and the four config lists from XML files and appends lines to a log. All
 * config files and the log are found by joining configsPath and the file name as plain strings, so
 * the path needs a trailing separator. A missing file gives default settings or an empty list
 * instead of an error.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace tasker
{
    /// <summary>
    /// Reads the config files and writes the log
    /// </summary>
    public class UtilLibrary
    {
        public AppSettings readAppSettings(string path)
        {
            return readXml(path + "AppSettings.xml", new AppSettings());
        }

        public List<TaskConfig> readConfigs(AppSettings appSettings, bool includeInactive)
        {
            // When includeInactive is false, only tasks with active set are kept; when it is true,
            // the whole list comes back.
            return readXml(appSettings.configsPath + "tasks.xml", new List<TaskConfig>()).FindAll(task => task.active || includeInactive);
        }

        public List<EmailAccount> readEmailConfigs(AppSettings appSettings)
        {
            return readXml(appSettings.configsPath + "email.xml", new List<EmailAccount>());
        }

        public List<ODBCConnection> readODBCConfigs(AppSettings appSettings)
        {
            return readXml(appSettings.configsPath + "odbc.xml", new List<ODBCConnection>());
        }

        public List<FTPConnection> readFTPConfigs(AppSettings appSettings)
        {
            return readXml(appSettings.configsPath + "ftp.xml", new List<FTPConnection>());
        }

        public void writeToLogFile(AppSettings appSettings, string line)
        {
            // Locking on the type object makes appends wait on each other across every UtilLibrary
            // instance, since thread-pool timer callbacks can overlap.
            lock (typeof(UtilLibrary))
            {
                File.AppendAllText(appSettings.configsPath + "log.txt", line + Environment.NewLine);
            }
        }

        private T readXml<T>(string file, T missing)
        {
            if (!File.Exists(file))
            {
                return missing;
            }
            using (FileStream stream = File.OpenRead(file))
            {
                // A file that exists but does not match the expected type makes Deserialize throw
                // instead of returning the missing default.
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
        }
    }
}
