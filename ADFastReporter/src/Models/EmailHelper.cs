/*
 * Builds one email from settings and recipient strings, then sends it over SMTP with MailKit.
 * SendEmail fills the sender, To and Cc lists and picks the body: plain text alone, or a mixed
 * multipart with one Base64 attachment. It then connects, authenticates when a username is set,
 * sends, and disconnects in a finally block. EmailSettings holds the server, port, TLS flag and
 * credentials it reads. Failures come out as exceptions, so the method only ever returns true.
 */
using System.IO;

using MailKit.Net.Smtp;
using MailKit.Security;

using MimeKit;

namespace ADFastReporter.Models
{
    public class EmailHelper
    {
        public static bool SendEmail(EmailSettings settings, string emailTo, string emailCC, string subject, string message, Stream? attachment = null, string? attachmentName = null)
        {
            MimeMessage mimeMessage = new();
            mimeMessage.From.Add(MailboxAddress.Parse(settings.FromEmail));

            foreach (string email in emailTo.Split(';'))
            {
                if (!string.IsNullOrWhiteSpace(email))
                {
                    mimeMessage.To.Add(MailboxAddress.Parse(email.Trim()));
                }
            }

            if (!string.IsNullOrWhiteSpace(emailCC))
            {
                // The copy field is split on ';' like the To field.
                foreach (string email in emailCC.Split(';'))
                {
                    if (!string.IsNullOrWhiteSpace(email))
                    {
                        mimeMessage.Cc.Add(MailboxAddress.Parse(email.Trim()));
                    }
                }
            }

            mimeMessage.Subject = subject;
            TextPart textPart = new("plain") { Text = message };

            if (attachment != null)
            {
                // Reset stream position for MimeKit
                attachment.Seek(0, SeekOrigin.Begin);

                MimePart attachmentPart = new()
                {
                    Content = new MimeContent(attachment),
                    ContentDisposition = new MimeKit.ContentDisposition(MimeKit.ContentDisposition.Attachment),
                    ContentTransferEncoding = ContentEncoding.Base64,
                    FileName = attachmentName
                };

                // The text part is added first and the attachment second, so mail clients show the
                // body with the file attached.
                Multipart multipart = new("mixed");
                multipart.Add(textPart);
                multipart.Add(attachmentPart);
                mimeMessage.Body = multipart;
            }
            else
            {
                mimeMessage.Body = new TextPart("plain") { Text = message };
            }

            using SmtpClient smtpClient = new();
            try
            {
                SecureSocketOptions secureSocketOptions = SecureSocketOptions.None;
                // Port 465 uses TLS from the first byte, and any other port upgrades with
                // STARTTLS. For example, port 587 with SSL true gives StartTls, while SSL false
                // gives an unencrypted connection.
                if (settings.SSL)
                    secureSocketOptions = settings.Port == 465 ? SecureSocketOptions.SslOnConnect : SecureSocketOptions.StartTls;

                smtpClient.Connect(settings.SMTPAddress, settings.Port, secureSocketOptions);

                // A null or empty username skips login, and PasswordCrypted is passed on
                // unchanged.
                if (!string.IsNullOrEmpty(settings.Username))
                {
                    smtpClient.Authenticate(settings.Username, settings.PasswordCrypted);
                }

                smtpClient.Send(mimeMessage);
                return true;
            }
            finally
            {
                // Passing true sends QUIT before the socket is closed.
                smtpClient.Disconnect(true);
            }
        }

        public class EmailSettings
        {
            public string? SMTPAddress { get; set; }
            public int Port { get; set; }
            public bool SSL { get; set; }
            public string? Username { get; set; }
            public string? PasswordCrypted { get; set; }
            public string? FromEmail { get; set; }
        }
    }
}
