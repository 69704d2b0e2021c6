using System.Collections.Generic;
using System.Net.Mail;
using ERP.Database;
using Attachment = System.Net.Mail.Attachment;

namespace ERP.Domain.Components
{
    /// <summary>
    /// Descriptor of message to be sent.
    /// </summary>
    public class Email : BaseEntity
    {
        /// <summary>
        /// Gets or sets the subject.
        /// </summary>
        public string Subject { get; set; }
        /// <summary>
        /// Gets or sets the body of email.
        /// </summary>
        public string Body { get; set; }

        /// <summary>
        /// Gets or sets the recipients of email.
        /// </summary>
        public System.Collections.Generic.List<string> Recipients { get; set; }
        /// <summary>
        /// Gets or sets the CC recipients of email.
        /// </summary>
        public System.Collections.Generic.List<string> CcRecipients { get; set; }
        /// <summary>
        /// Gets or sets the BCC recipients of email.
        /// </summary>
        public System.Collections.Generic.List<string> BccRecipients { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="MailMessage.Attachments"/> of email.
        /// </summary>
        public System.Collections.Generic.List<Attachment> Attachments { get; set; }
        /// <summary>
        /// Initializes a new instance of the <see cref="Email"/> class.
        /// </summary>
        /// <param name="recipient">The recipient.</param>
        /// <param name="subject">The subject.</param>
        /// <param name="body">The body.</param>
        public Email(string recipient, string subject, string body) : this(new List<string> { recipient }, subject, body, null, null)
        {

        }


        /// <summary>
        /// Initializes a new instance of the <see cref="Email"/> class.
        /// </summary>
        /// <param name="recipient">The recipient.</param>
        /// <param name="subject">The subject.</param>
        /// <param name="body">The body.</param>
        /// <param name="attachment">The attachment.</param>
        public Email(string recipient, string subject, string body, Attachment attachment) : this(new List<string> { recipient }, subject, body, new List<Attachment> { attachment })
        {

        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="Email"/> class.
        /// </summary>
        /// <param name="recipient">The recipient.</param>
        /// <param name="subject">The subject.</param>
        /// <param name="body">The body.</param>
        /// <param name="attachments">The attachments.</param>
        public Email(string recipient, string subject, string body, System.Collections.Generic.List<Attachment> attachments) : this(new List<string> { recipient}, subject, body, attachments)
        {

        }


        /// <summary>
        /// Initializes a new instance of the <see cref="Email"/> class.
        /// </summary>
        /// <param name="recipients">The recipients.</param>
        /// <param name="subject">The subject.</param>
        /// <param name="body">The body.</param>
        /// <param name="attachment">The attachment.</param>
        public Email(List<string> recipients, string subject, string body, Attachment attachment) : this(recipients, subject, body, new List<Attachment> { attachment })
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Email"/> class.
        /// </summary>
        /// <param name="subject">The subject.</param>
        /// <param name="body">The body.</param>
        /// <param name="attachments">The attachments.</param>
        public Email(string subject, string body, List<Attachment> attachments) : this(new List<string> { }, subject, body, null, null)
        {
            // Adds to the list the chained constructor created, so a null attachments argument
            // throws here.
            Attachments.AddRange(attachments);
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="Email"/> class.
        /// </summary>
        /// <param name="recipients">The recipients.</param>
        /// <param name="subject">The subject.</param>
        /// <param name="body">The body.</param>
        /// <param name="attachments">The attachments.</param>
        public Email(List<string> recipients, string subject, string body, System.Collections.Generic.List<Attachment> attachments) : this(recipients, subject, body, null, null)
        {
            // Chains to the constructor that creates the empty Attachments list first, because
            // calling AddRange on a list that does not exist yet would throw.
            Attachments.AddRange(attachments);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Email"/> class.
        /// </summary>
        /// <param name="recipients">The recipients.</param>
        /// <param name="subject">The subject.</param>
        /// <param name="body">The body.</param>
        /// <param name="ccRecipients">The CC recipients.</param>
        /// <param name="bccRecipients">The BCC recipients.</param>
        public Email(List<string> recipients, string subject, string body, System.Collections.Generic.List<string> ccRecipients = null, System.Collections.Generic.List<string> bccRecipients = null) : this()
        {
            // A null recipients argument throws here; the single-recipient constructors always
            // pass a list holding one element, even when that element is null.
            this.Recipients.AddRange(recipients);
            Subject = subject;
            Body = body;

            // The CC and BCC lists already exist, so null arguments simply leave them empty.
            if (ccRecipients != null)
            {
                CcRecipients.AddRange(ccRecipients);
            }

            if (bccRecipients != null)
            {
                BccRecipients.AddRange(bccRecipients);
            }
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="Email"/> class with empty recipient and attachment lists.
        /// </summary>
        public Email()
        {
            // Every collection is created here so the other constructors can call AddRange without
            // checking for null.
            Recipients = new List<string>();
            Attachments = new List<Attachment>();
            CcRecipients = new List<string>();
            BccRecipients = new List<string>();
            // Raises change notifications for the newly assigned collection properties.
            NotifyPropertyChanged(nameof(Recipients));
            NotifyPropertyChanged(nameof(Attachments));
            NotifyPropertyChanged(nameof(CcRecipients));
            NotifyPropertyChanged(nameof(BccRecipients));
        }
    }
}
