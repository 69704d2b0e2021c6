/*
 * Builds a push-notification payload for a single recipient id. Headings and contents are fixed
 * texts keyed by language code, and the given external id becomes the only entry in the recipient
 * list. A null id returns null.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Serialization.MelsaNex.ObjectModels;
using System.Collections.Generic;

namespace ERP.Serialization.MelsaNex.Parsers
{
    public class NotificationMelsaNexParser : BaseMelsaNexParser
    {
        public static NotificationObjectModel Encode(string externalId)
        {
            if (externalId == null)
            {
                return null;
            }

            // Each dictionary has one entry each for the en, it and es keys. Adding a key twice
            // would make Dictionary.Add throw.
            var headings = new Dictionary<string, string>();
            var contents = new Dictionary<string, string>();
            headings.Add("en", "Test Notification");
            headings.Add("it", "Test Notifica");
            headings.Add("es", "Test Notificaciones");
            contents.Add("en", "This is a notification");
            contents.Add("it", "Questa è una notifica");
            contents.Add("es", "Porche te chierooo");
            var ids = new List<string>();
            ids.Add(externalId);

            return new NotificationObjectModel
            {
                headings = headings,
                contents = contents,
                ids = ids
            };
        }
    }
}
