using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MailKit.Net.Pop3;
using MailKit.Security;
using MimeKit;

namespace DynaConnect.Components
{
    /// <summary>
    /// The POP3 mailbox into which the web ordering portal (DynaOrd) delivers its documents, one
    /// message per document with the document as a JSON attachment.
    /// </summary>
    public class MailRepository
    {
        private readonly string _host;
        private readonly int _port;
        private readonly string _username;
        private readonly string _password;

        public MailRepository(string host, int port, string username, string password)
        {
            _host = host;
            _port = port;
            _username = username;
            _password = password;
        }

        /// <summary>The messages of the last 10 days, newest first.</summary>
        public Task<List<MimeMessage>> ReadLast10DaysMessage() => ReadMessagesSince(DateTime.Today.AddDays(-10));

        /// <summary>The messages dated on or after the given day, newest first.</summary>
        public async Task<List<MimeMessage>> ReadMessagesSince(DateTime since)
        {
            var messages = new List<MimeMessage>();
            using (var client = await ConnectAsync().ConfigureAwait(false))
            {
                for (int i = 0; i < client.Count; i++)
                {
                    MimeMessage message = await client.GetMessageAsync(i).ConfigureAwait(false);
                    if (message.Date.LocalDateTime.Date >= since.Date)
                        messages.Add(message);
                }

                await client.DisconnectAsync(true).ConfigureAwait(false);
            }

            return messages.OrderByDescending(x => x.Date).ToList();
        }

        /// <summary>
        /// Deletes the message with this Message-ID from the mailbox; false when it is not there.
        /// </summary>
        public bool DeleteMessage(string messageId)
        {
            if (string.IsNullOrWhiteSpace(messageId))
                return false;

            using (var client = AsyncHelpers.RunSync(ConnectAsync))
            {
                for (int i = 0; i < client.Count; i++)
                {
                    // Only the headers are read to find the message.
                    if (client.GetMessageHeaders(i)[HeaderId.MessageId]?.Trim('<', '>', ' ') == messageId.Trim('<', '>', ' '))
                    {
                        client.DeleteMessage(i);
                        // POP3 removes the marked messages when the session ends with QUIT.
                        client.Disconnect(true);
                        return true;
                    }
                }

                client.Disconnect(true);
                return false;
            }
        }

        private async Task<Pop3Client> ConnectAsync()
        {
            var client = new Pop3Client();
            try
            {
                await client.ConnectAsync(_host, _port, SecureSocketOptions.Auto).ConfigureAwait(false);
                await client.AuthenticateAsync(_username, _password).ConfigureAwait(false);
                return client;
            }
            catch
            {
                client.Dispose();
                throw;
            }
        }
    }
}
