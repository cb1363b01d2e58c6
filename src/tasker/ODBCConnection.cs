namespace tasker
{
    /// <summary>
    /// User ODBC account
    /// </summary>
    public class ODBCConnection
    {
        public string name;
        public string connectionString;
    }
}
