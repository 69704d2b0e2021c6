/*
 * Wraps a documento entity with its type, class, third-party name, warehouses and flags from the
 * document type and company. It also carries its item lists for articles, payment forms,
 * accounting entries and transactions.
 */
using ERP.Entities.DTO.Accounting;
using ERP.Entities.DTO.Sales;
using ERP.Entities.DTO.ThirdParty;
using System.Collections.Generic;
using Fennetix.Common.Core;

namespace ERP.Entities.DTO.Document
{
    public class DocumentoDTO 
    {
        public string subtipodoc { get; set; }
        public documento documento { get; set; }
        public string clasedoc { get; set; }
        public string nomtercero { get; set; }

        public string terceroPadre1ID { get; set; }

        public string tipodocCcostoID { get; set; }

        public bool tipodocInveperio { get; set; }

        public bool tipodocPreconiva { get; set; }

        public string bodegaoriID { get; set; }

        public string bodegadestID { get; set; }

        /// <summary>
        /// The item lists start empty, so callers can add to them or enumerate them without a null
        /// check.
        /// </summary>
        public List<Itart2DTO> itartsDTO { get; set; } = new List<Itart2DTO>();

        public List<Itfpago2DTO> itfpagosDTO { get; set; } = new List<Itfpago2DTO>();

        public List<Itcontab2DTO> itcontabsDTO { get; set; } = new List<Itcontab2DTO>();

        /// <summary>
        /// Holds bare itcontab entities, unlike itcontabsDTO, which pairs each entry with
        /// nomcuenta.
        /// </summary>
        public List<itcontab> itcontabsauto { get; set; } = new List<itcontab>();

        public List<ItTranDTO> itTransDTO { get; set; } = new List<ItTranDTO>();

        public bool docrela1EsSaldoinicial { get; set; }

        public string clasedocdocrela1ID { get; set; }

        public bool empresaInveperio { get; set; }

        /// <summary>
        /// Nullable, so it can be unset as well as true or false.
        /// </summary>
        public bool? costeoauto { get; set; }

        public bool ivaconsumo { get; set; }
    }
}
