/*
 * Thrown for a missing document; the id fills the {0} placeholder in StrDocNoEncontrado.
 */
using System;

namespace ERP.Core.Exceptions
{
    public class DocumentNotFoundException : Exception
    {
        public const string StrDocNoEncontrado = "El documento con el id '{0}' no fué encontrado en la base de datos";

        public DocumentNotFoundException(int id)
            : base(string.Format(StrDocNoEncontrado, id.ToString())) { }
    }
}
