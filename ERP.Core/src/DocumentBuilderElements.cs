/*
 * A plain property bag that holds a document builder's state. It carries the document and its
 * item, payment and item-tax rows, each paired with a RepositoryEntityState. Beside them sit the
 * lookup lists, related parties, temp and draft identifiers, price list and company settings. It
 * has no logic: every member is an auto-property or a constant.
 */
using Fennetix.Common.Data.Core.Repositories;
using ERP.Entities;
using System;
using System.Collections.Generic;

namespace ERP.Core
{
    public class DocumentBuilderElements
    {
        /// <summary>
        /// A fixed version number, separate from the nullable Version property below, which stays
        /// null until assigned.
        /// </summary>
        public const int Current_Version = 1;

        public int? Version { get; set; }
        public Guid? DocumentTempID { get; set; }
        public DateTime? DocumentTempDate { get; set; }
        public int DocumentTempVersion { get; set; }
        public Guid? DocumentDraftID { get; set; }
        public DateTime? DocumentDraftDate { get; set; }
        public int DocumentDraftVersion { get; set; }
        /// <summary>
        /// Couples the document with its repository state; the three arrays that follow do the same
        /// for each row.
        /// </summary>
        public KeyValuePair<documento, RepositoryEntityState> Document { get; set; }
        public KeyValuePair<itart, RepositoryEntityState>[] Itarts { get; set; }
        public KeyValuePair<itfpago, RepositoryEntityState>[] Itfpagos { get; set; }
        public KeyValuePair<itartimpto, RepositoryEntityState>[] Itartimptos { get; set; }
        public List<articulo> Articulos { get; set; }
        public List<articulobase> ArticulosBaseVariantes { get; set; }
        public List<fpago> Fpagos { get; set; }
        public List<grupo> Grupos { get; set; }
        public string MachineName { get; set; }
        public Boolean IsNewDocument { get; set; }
        public Boolean ConsecManFirstSelection { get; set; }
        public tipodoc Tipodoc { get; set; }
        public empresa Empresa { get; set; }
        public tercero Cliente { get; set; }
        public tercero Vendedor { get; set; }
        public string ListPrecioID { get; set; }
        public Dictionary<String, String> SalesCompanySettings { get; set; }
        public Dictionary<String, String> InventoryCompanySettings { get; set; }

        public itart CurrentNewItart { get; set; }
        public itfpago CurrentNewItfpago { get; set; }
    }
}
