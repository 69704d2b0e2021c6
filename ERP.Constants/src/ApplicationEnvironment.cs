/*
 * Lists runtime environments stored as short values; only Dev and Stage carry explicit serialized
 * names.
 */
using System.Runtime.Serialization;

namespace ERP.Constants
{
    public enum ApplicationEnvironment : short
    {
        NoEstablecido = 0,

        Produccion = 1,

        [EnumMember(Value = "Dev")]
        Dev = 2,

        [EnumMember(Value = "Stage")]
        Stage = 3
    }
}
