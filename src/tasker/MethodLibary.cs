/*
 * Carries out the three steps of a task: it writes an ODBC query result to a CSV file, uploads
 * that file over FTP and sends it as an email attachment over SMTP. Each method opens and disposes
 * its own connection, so no state is shared between calls. The scheduler calls them in that order
 * with the same file path.
 */
using System.Data.Odbc;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mail;

namespace tasker
{
    /// <summary>
    /// The steps that a task runs
    /// </summary>
    public class MethodLibary
    {
        public void queryToCsv(ODBCConnection account, string sql, string file)
        {
            using (OdbcConnection connection = new OdbcConnection(account.connectionString))
            using (OdbcCommand command = new OdbcCommand(sql, connection))
            using (StreamWriter writer = new StreamWriter(file))
            {
                connection.Open();
                OdbcDataReader reader = command.ExecuteReader();
                writer.WriteLine(string.Join(",", Enumerable.Range(0, reader.FieldCount).Select(reader.GetName)));
                // One buffer is reused for every row; GetValues refills it, and string.Join writes
                // each value's ToString, so a DBNull value becomes an empty field.
                object[] row = new object[reader.FieldCount];
                while (reader.Read())
                {
                    reader.GetValues(row);
                    writer.WriteLine(string.Join(",", row));
                }
            }
        }

        public void uploadFile(FTPConnection account, string file)
        {
            using (WebClient client = new WebClient())
            {
                client.Credentials = new NetworkCredential(account.user, account.password);
                // The target is the URL with the local file name appended, so the URL needs a
                // trailing slash: for example, a URL ending in /out/ with the file C:\data\r.csv
                // gives /out/r.csv.
                client.UploadFile(account.url + Path.GetFileName(file), file);
            }
        }

        public void emailFile(EmailAccount account, string to, string subject, string file)
        {
            using (SmtpClient client = new SmtpClient(account.server, account.port))
            using (MailMessage message = new MailMessage(account.address, to, subject, ""))
            {
                client.EnableSsl = account.ssl;
                client.Credentials = new NetworkCredential(account.user, account.password);
                message.Attachments.Add(new Attachment(file));
                client.Send(message);
            }
        }
    }
}
