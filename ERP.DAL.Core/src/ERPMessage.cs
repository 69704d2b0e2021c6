/*
 * Message envelope carrying caller context, IP, message name or format, type, session and a
 * culture descriptor serialized to JSON. CalculateCulture picks a culture for a body from the
 * message type and the characters in that body.
 */
using Fennetix.Common.Application.Culture;
using ERP.Entities;
using Newtonsoft.Json;

namespace ERP.DAL.Core
{
        public class ERPMessage
        {
                public object Context { get; set; }

                public string UserIP { get; set; }

                public MessageName? MessageName { get; set; }

                public MessageType MessageType { get; set; }

                public string MessageNameFormat { get; set; }

                public int ProcessInstanceIndex { get; set; } = 0;
                public bool IsFrontEnd { get; set; }
                public long? SessionID { get; set; }

                //For SMS messages, whenever there are Persian chars in the body, we need to use en-US culture.
                public string CalculateCulture(string body)
                {
                        // Only SMS bodies are inspected; every other message type takes the user's
                        // culture.
                        if (this.MessageType != MessageType.SMS)
                                return CultureDescriptor.UserOrDefaultCulture;

                        // An SMS body containing Persian characters switches to the default
                        // culture instead.
                        if (Fennetix.Common.TypeExtensions.StringExtensions.HasPersian(body))
                                return CultureDescriptor.DefaultCulture;
                        return CultureDescriptor.UserOrDefaultCulture;
                }

                [JsonProperty]
                public CultureDescriptor CultureDescriptor { get; set; } = new CultureDescriptor();
        }
}
