/*
 * Holds a transport type with its code and description, a copy count plus a copies-description
 * string, and free and default flags; copiesNumber is a plain int, so it is 0 until set.
 */
using ERP.Domain.Interfaces;

using System.ComponentModel;

namespace ERP.Serialization.MelsaNex.ObjectModels
{
    public class TransportTypeObjectModel : IObjectModel
    {
        [DefaultValue(0)]
        public string _id { get; set; }

        public string code { get; set; }
        public string description { get; set; }
        public int copiesNumber { get; set; }
        public string copiesDescriptions { get; set; }
        public bool isFree { get; set; }
        public bool isDefault { get; set; }
    }
}
