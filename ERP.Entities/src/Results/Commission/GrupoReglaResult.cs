/*
 * Wraps a gruporegla entity with an extra nombretipocomision display string.
 */
using ERP.Constants;

namespace ERP.Entities.Results.Commission
{
    public class GrupoReglaResult 
    {
        public gruporegla gruporegla { get; set; }

        public string nombretipocomision { get; set; }
    }
}
