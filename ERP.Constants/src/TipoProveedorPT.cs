/*
 * Provider kinds stored as a short; NoEstablecido is 0 and serializes through EnumMember as "No
 * Establecido".
 */
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;

namespace ERP.Constants
{
    public enum TipoProveedorPT : short
    {
        [EnumMember(Value = "No Establecido")]
        NoEstablecido = 0,

        Ekomercio = 1,

        Cenet = 2,

        Dispapeles = 3,

        BNetEDocuments = 4
    }
}
