/*
 * Checks how Task.GetFileName expands its masks, and sends one email through EmailHelper to an
 * SMTP listener inside the test process. A separate thread records the whole SMTP conversation,
 * and the test inspects it after SendEmail returns and that thread is joined.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using ADFastReporterLib;
using Xunit;

namespace ADFastReporterLib.Tests
{
    public class LibTaskEmailTests
    {
        [Fact]
        public void TaskFileNameExpandsItsMasks()
        {
            // %REPORT_NAME% takes the first argument and %REPORT_CATEGORY% the second, giving
            // Staff_Users_. %DATE% becomes today as yyyyMMdd.
            Assert.Equal("Staff_Users_" + DateTime.Today.ToString("yyyyMMdd") + ".csv",
                Task.GetFileName("%REPORT_NAME%_%REPORT_CATEGORY%_%DATE%.csv", "Staff", "Users"));
            // %DATETIME% expands to eight date digits, an underscore and six time digits, so it is
            // checked by pattern because the time keeps changing.
            Assert.Matches(@"^Staff_\d{8}_\d{6}$", Task.GetFileName("%REPORT_NAME%_%DATETIME%", "Staff", "Users"));
        }

        [Fact]
        public void EmailHelperSendsTheMessageWithItsAttachment()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            string received = null;
            // The server side runs on its own thread while SendEmail talks to it from this one.
            // received is read only after Join.
            Thread sink = new Thread(() => received = ReceiveOneMessage(listener));
            sink.Start();

            EmailHelper.EmailSettings settings = new EmailHelper.EmailSettings
            {
                SMTPAddress = "127.0.0.1",
                Port = ((IPEndPoint)listener.LocalEndpoint).Port,
                FromEmail = "reports@adfr.test"
            };
            using (MemoryStream attachment = new MemoryStream(Encoding.UTF8.GetBytes("\"Name\"\r\n\"Alice\"\r\n")))
            {
                Assert.True(EmailHelper.SendEmail(settings, "admin@adfr.test", null, "Users %DATE%", "Results attached.", attachment, "users.csv"));
            }
            // Join waits at most ten seconds, so a stalled exchange leaves received null and the
            // checks below fail instead of hanging.
            sink.Join(10000);
            listener.Stop();

            Assert.Contains("RCPT TO:<admin@adfr.test>", received);
            // The %DATE% mask in the subject is expected to become today's date in the short "d"
            // format.
            Assert.Contains("Subject: Users " + DateTime.Today.ToString("d"), received);
            Assert.Contains("users.csv", received);
        }

        /// <summary>
        /// A minimal SMTP server: accepts every command and returns the whole conversation.
        /// </summary>
        private static string ReceiveOneMessage(TcpListener listener)
        {
            StringBuilder conversation = new StringBuilder();
            using (TcpClient client = listener.AcceptTcpClient())
            using (NetworkStream stream = client.GetStream())
            using (StreamReader reader = new StreamReader(stream, Encoding.ASCII))
            using (StreamWriter writer = new StreamWriter(stream, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true })
            {
                // An SMTP client waits for this 220 greeting before it sends its first command.
                writer.WriteLine("220 localhost");
                bool inData = false;
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    conversation.AppendLine(line);
                    // Inside DATA, message lines are only recorded until a lone dot ends the
                    // message, and that dot is answered with 250.
                    if (inData)
                    {
                        if (line == ".")
                        {
                            inData = false;
                            writer.WriteLine("250 OK");
                        }
                    }
                    else if (line.StartsWith("DATA", StringComparison.OrdinalIgnoreCase))
                    {
                        inData = true;
                        writer.WriteLine("354 Go ahead");
                    }
                    else if (line.StartsWith("QUIT", StringComparison.OrdinalIgnoreCase))
                    {
                        writer.WriteLine("221 Bye");
                        break;
                    }
                    else
                    {
                        // Every other command, such as MAIL FROM or RCPT TO, is accepted with 250.
                        writer.WriteLine("250 OK");
                    }
                }
            }
            return conversation.ToString();
        }
    }
}
