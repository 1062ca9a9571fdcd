/*
 * Sends one HTML email per call over SMTP with MailKit, picking the sender address and login by
 * company id. Settings are read once when the repository is built. Each send builds a MimeMessage,
 * opens its own StartTLS connection, authenticates, sends and disconnects. Both send methods
 * follow the same steps and differ only in their input type.
 */
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;
using MailKit.Net.Smtp;
using MailKit.Security;
using Microsoft.Extensions.Options;
using MimeKit;

namespace TordaVan.Api.Data.Services
{
    public class EmailServiceRepository : IEmailServiceRepository
    {
        /// <summary>
        /// Holds the host, port and the three address and password pairs, taken from the options
        /// once at construction.
        /// </summary>
        private readonly EmailSettings _mailSettings;

        public EmailServiceRepository(IOptions<EmailSettings> mailSettings)
        {
            _mailSettings = mailSettings.Value;
        }

        /// <summary>
        /// EmailTo must parse as a mailbox address, or MailboxAddress.Parse throws before any
        /// connection is opened.
        /// </summary>
        public async Task SendEmailAsync(UserDto emailInfo)
        {

            var message = new MimeMessage();

            // Company id 1 maps to the Cms account, 7 to the Bms account, and any other value,
            // including 0, to the Bmkt account. Authentication below repeats this mapping so the
            // sender matches the login.
            if (emailInfo.CompanyId == 1)
            {
                message.Sender = MailboxAddress.Parse(_mailSettings.CmsEmail);
            }
            else if (emailInfo.CompanyId == 7)
            {
                message.Sender = MailboxAddress.Parse(_mailSettings.BmsEmail);
            }
            else
            {
                message.Sender = MailboxAddress.Parse(_mailSettings.BmktEmail);
            }

            // The sender also becomes the From address.
            message.From.Add(message.Sender);
            message.To.Add(MailboxAddress.Parse(emailInfo.EmailTo));
            message.Subject = emailInfo.Subject;
            var builder = new BodyBuilder();
            // The body goes out as HTML only, with no plain-text part.
            builder.HtmlBody = emailInfo.Body;
            message.Body = builder.ToMessageBody();
            // The using declaration disposes the client when the method ends, even if sending
            // throws.
            using var smtp = new SmtpClient();
            smtp.Connect(_mailSettings.Host, _mailSettings.Port, SecureSocketOptions.StartTls);
            if (emailInfo.CompanyId == 1)
            {
                smtp.Authenticate(_mailSettings.CmsEmail, _mailSettings.CmsPassword);
            }
            else if (emailInfo.CompanyId == 7)
            {
                smtp.Authenticate(_mailSettings.BmsEmail, _mailSettings.BmsPassword);
            }
            else
            {
                smtp.Authenticate(_mailSettings.BmktEmail, _mailSettings.BmktPassword);
            }
            await smtp.SendAsync(message);
            // Passing true sends QUIT before closing the socket.
            smtp.Disconnect(true);
        }

        /// <summary>
        /// Same steps as SendEmailAsync, taking an EmailInfo instead of a UserDto.
        /// </summary>
        public async Task SendEmailAsyncForTraining(EmailInfo emailInfo)
        {
            var message = new MimeMessage();

            if (emailInfo.CompanyId == 1)
            {
                message.Sender = MailboxAddress.Parse(_mailSettings.CmsEmail);
            }
            else if (emailInfo.CompanyId == 7)
            {
                message.Sender = MailboxAddress.Parse(_mailSettings.BmsEmail);
            }
            else
            {
                message.Sender = MailboxAddress.Parse(_mailSettings.BmktEmail);
            }

            message.From.Add(message.Sender);
            message.To.Add(MailboxAddress.Parse(emailInfo.EmailTo));
            message.Subject = emailInfo.Subject;
            var builder = new BodyBuilder();
            builder.HtmlBody = emailInfo.Body;
            message.Body = builder.ToMessageBody();
            using var smtp = new SmtpClient();
            smtp.Connect(_mailSettings.Host, _mailSettings.Port, SecureSocketOptions.StartTls);
            if (emailInfo.CompanyId == 1)
            {
                smtp.Authenticate(_mailSettings.CmsEmail, _mailSettings.CmsPassword);
            }
            else if (emailInfo.CompanyId == 7)
            {
                smtp.Authenticate(_mailSettings.BmsEmail, _mailSettings.BmsPassword);
            }
            else
            {
                smtp.Authenticate(_mailSettings.BmktEmail, _mailSettings.BmktPassword);
            }
            await smtp.SendAsync(message);
            smtp.Disconnect(true);
        }
    }
}
