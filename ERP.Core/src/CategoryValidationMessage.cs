using System;
using System.ComponentModel;

namespace ERP.Core
{
    /// <summary>
    /// Enum con los mensajes que se validan en la categoria de articulo
    /// </summary>
    public enum CategoryValidationMessage
    {
        /// <summary>
        /// Others is fixed at 0 and ArticleNotValidType follows at 1; Description holds the
        /// user-facing text.
        /// </summary>
        [Description("Otros")]
        Others = 0,
        [Description("Tipo de articulo no válido")]
        ArticleNotValidType,
    }
}
