using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using ERP.Core.Helpers;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;

namespace ERP.Core.Models
{
    public partial class DynaOutboundProductTransactionModel
    {
        private List<Attachment> _inheritedAttachments;

        /// <summary>
        /// The includes the edit screen loads the document with: the model's default ones.
        /// </summary>
        public static List<string> GetEditIncludes(int outboundProductTransactionId, ErpDatabaseContainer dbContext) => DefaultIncludes;

        /// <summary>
        /// The attachments the document inherits through the attachment type linking rules, read once.
        /// </summary>
        public List<Attachment> InheritedAttachments => _inheritedAttachments ??= GetInheritedAttachments();

        /// <summary>
        /// The hash that names the document on the DeCA service: SHA-256 of its id, number and date.
        /// </summary>
        public string HashLink
        {
            get
            {
                string key = $"{Entity.Id}|{Entity.DocumentNumber}|{Entity.DocumentDate:yyyyMMdd}";
                using (var sha = SHA256.Create())
                {
                    return string.Concat(sha.ComputeHash(Encoding.UTF8.GetBytes(key)).Select(x => x.ToString("x2")));
                }
            }
        }

        /// <summary>
        /// The document's address on the JalvovikIO service ("DynaConnect.JalvovikIO.Url"), ending in its hash.
        /// </summary>
        public string JalvovikURL => $"{AppSettings.GetValue("DynaConnect.JalvovikIO.Url")?.TrimEnd('/')}/{HashLink}";

        /// <summary>
        /// Saves the document with its rows (a number still to be assigned is taken from the counter)
        /// and hands it to the interfaces. The list holds the saved document, or null when the save failed.
        /// </summary>
        public Task<List<ProductTransaction>> SaveMany(ErpDatabaseContainer dbContext, bool productChangesManagements = true)
        {
            ProductTransaction saved = LightSave(dbContext);
            if (saved != null)
            {
                OutboundProductTransactionInterfacesHelper.SyncOutboundProductTransaction(dbContext, this);
            }

            return Task.FromResult(new List<ProductTransaction> { saved });
        }
    }
}
