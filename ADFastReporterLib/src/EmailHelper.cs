/*
 * Sends one plain-text email over SMTP using stored settings, fills date placeholders in the
 * subject and body, and can attach a stream. Any failure is logged and reported as false instead
 * of being thrown, so callers only check the returned flag.
 */
using System;
using System.Net;
using System.Net.Mail;
using System.IO;

namespace ADFastReporterLib
{
  public class EmailHelper
  {
    public class EmailSettings
    {
      public string SMTPAddress { get; set; }
      public int Port { get; set; }
      public bool SSL { get; set; }
      public string Username { get; set; }
      public string PasswordCrypted { get; set; }
      public string FromEmail { get; set; }
    }

    public static bool SendEmail(EmailSettings settings, string emailTo, string emailCC, string subject, string message, Stream attachment = null, string attachmentName = null)
    {
      try
      {
        using (MailMessage mailMessage = new MailMessage())
        {
          mailMessage.From = new MailAddress(settings.FromEmail);
          // MailAddressCollection.Add accepts a comma-separated list, so emailTo and emailCC may
          // each name several recipients.
          mailMessage.To.Add(emailTo);
          if (!string.IsNullOrEmpty(emailCC))
            mailMessage.CC.Add(emailCC);
          // Every %DATE% becomes today's short date and every %DATETIME% the current short date
          // and time, both in the current culture's format.
          if (subject.Contains("%DATE%"))
            subject = subject.Replace("%DATE%", DateTime.Today.ToString("d"));
          if (subject.Contains("%DATETIME%"))
            subject = subject.Replace("%DATETIME%", DateTime.Now.ToString("g"));
          mailMessage.Subject = subject;
          if (message.Contains("%DATE%"))
            message = message.Replace("%DATE%", DateTime.Today.ToString("d"));
          if (message.Contains("%DATETIME%"))
            message = message.Replace("%DATETIME%", DateTime.Now.ToString("g"));
          mailMessage.Body = message;
          mailMessage.IsBodyHtml = false;
          using (SmtpClient smtpClient = new SmtpClient(settings.SMTPAddress, settings.Port))
          {
            // Credentials are set only when a username is given; otherwise the message goes out
            // without authentication.
            if(!string.IsNullOrEmpty(settings.Username))
              smtpClient.Credentials = new NetworkCredential(settings.Username, settings.PasswordCrypted);
            smtpClient.EnableSsl = settings.SSL;
            if (attachment != null)
            {
              // Rewinds the stream so the whole content is attached even if the caller has just
              // written to it; a non-seekable stream throws here and ends in the false result.
              attachment.Seek(0L, SeekOrigin.Begin);
              mailMessage.Attachments.Add(new Attachment(attachment, attachmentName));
            }
            smtpClient.Send(mailMessage);
            return true;
          }
        }
      }
      catch (Exception ex)
      {
        // Also catches a null subject or message and invalid addresses.
        Logger.WriteLog("Unexpected error while sending email.", ex);
        return false;
      }
    }
  }
}
