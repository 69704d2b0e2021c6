/*
 * MongoDB document tying an inventory and a user to a free-form body string. Stored fields with no
 * matching property are ignored on read. New instances take the current session's user id.
 */
namespace ERP.Core.ViewModels.WMSInventories
{
    using System.Diagnostics.CodeAnalysis;

    using ERP.Domain.Components;

    using MongoDB.Bson;
    using MongoDB.Bson.Serialization.Attributes;

    [SuppressMessage("StyleCop", 
        "SA1201:ElementsMustAppearInTheCorrectOrder", 
        Justification = "Ignorar el error para poder tener el campo ObjectId al principio de forma explícita")]
    [BsonIgnoreExtraElements]
    public class InventoryDocument
    {
        /// <summary>
        /// By MongoDB driver convention, a property named Id maps to the document's _id field.
        /// </summary>
        public ObjectId Id { get; set; }

        public int InventoryId { get; set; }

        public int UserId { get; set; }

        public string Body { get; set; }
        public InventoryDocument()
        {
            // When there is no current session, UserId is set to 0.
            this.UserId = SessionHandler.CurrentSession?.UserId ?? 0;
        }
    }
}
