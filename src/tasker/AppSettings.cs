namespace tasker
{
    /// <summary>
    /// Service settings read from AppSettings.xml
    /// </summary>
    public class AppSettings
    {
        public string configsPath = "(same as settings folder)";
    }
}
