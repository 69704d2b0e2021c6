/*
 * Exception whose message comes from StrDocNoEncontrado, with the integer id put into its {0}
 * placeholder by string.Format.
 */
using System;

namespace ERP.Core.Mobile.Exceptions
{
    public class DocumentNotFoundException : Exception
    {
        public const string StrDocNoEncontrado = "El documento con el id '{0}' no fué encontrado en la base de datos";

        public DocumentNotFoundException(int id) : base(string.Format(StrDocNoEncontrado, id.ToString())) { }
    }
}
