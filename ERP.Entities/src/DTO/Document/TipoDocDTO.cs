/*
 * Describes a document type by code, name and class, with the user fields usucrea, usumodi and
 * usuimpre and a DenegadoCrear flag.
 */
using Fennetix.Common.Core;

namespace ERP.Entities.DTO.Document
{
    public class TipoDocDTO
    {
        public string codigo { get; set; }

        public string nombre { get; set; }

        public string clasedoc { get; set; }

        public string usucrea { get; set; }

        public string usumodi { get; set; }

        public string usuimpre { get; set; }

        public bool DenegadoCrear { get; set; }

    }
}
