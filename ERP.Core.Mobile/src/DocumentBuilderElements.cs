/*
 * Carries the working state of a documento while it is built, as a plain holder of auto-properties
 * with no behavior of its own. The documento and its itart, itfpago and itartimpto rows each
 * travel with a RepositoryEntityState, pairing every entity with its tracked state, while lookup
 * lists, company settings and context sit beside them. Filling these properties, and in what
 * order, is left to callers.
 */
using Fennetix.Common.Data.Core.Repositories;
using ERP.Entities.Mobile;
using System;
using System.Collections.Generic;

namespace ERP.Core.Mobile
{
    public class DocumentBuilderElements
    {
        /// <summary>
        /// A fixed value of 1 that callers can compare with the nullable Version property; nothing
        /// in this class links the two.
        /// </summary>
        public const int Current_Version = 1;

        #region Persistence Ready Fields

        /// <summary>
        /// Nullable, so it stays null until assigned, unlike DocumentTempVersion and
        /// DocumentDraftVersion, which default to 0.
        /// </summary>
        public int? Version
        {
            get;
            set;
        }

        public Guid? DocumentTempID
        {
            get;
            set;
        }

        public DateTime? DocumentTempDate
        {
            get;
            set;
        }

        public int DocumentTempVersion
        {
            get;
            set;
        }

        public Guid? DocumentDraftID
        {
            get;
            set;
        }

        public DateTime? DocumentDraftDate
        {
            get;
            set;
        }

        public int DocumentDraftVersion
        {
            get;
            set;
        }

        /// <summary>
        /// KeyValuePair is a struct, so an unset Document is never null itself: it holds a null key
        /// and the default RepositoryEntityState.
        /// </summary>
        public KeyValuePair<documento, RepositoryEntityState> Document
        {
            get;
            set;
        }

        /// <summary>
        /// Arrays and lists here default to null rather than empty, so readers must check before
        /// iterating.
        /// </summary>
        public KeyValuePair<itart, RepositoryEntityState>[] Itarts
        {
            get;
            set;
        }

        public KeyValuePair<itfpago, RepositoryEntityState>[] Itfpagos
        {
            get;
            set;
        }

        public KeyValuePair<itartimpto, RepositoryEntityState>[] Itartimptos
        {
            get;
            set;
        }

        public List<articulo> Articulos
        {
            get;
            set;
        }

        public List<articulobase> ArticulosBaseVariantes
        {
            get;
            set;
        }


        public List<fpago> Fpagos
        {
            get;
            set;
        }

        public List<grupo> Grupos
        {
            get;
            set;
        }

        public string MachineName
        {
            get;
            set;
        }

        public bool IsNewDocument
        {
            get;
            set;
        }

        public bool ConsecManFirstSelection
        {
            get;
            set;
        }

        #endregion Persistence Ready Fields

        /// <summary>
        /// These properties lie outside the Persistence Ready Fields region.
        /// </summary>
        public tipodoc Tipodoc
        {
            get;
            set;
        }

        public empresa Empresa
        {
            get;
            set;
        }

        public tercero Cliente
        {
            get;
            set;
        }

        public tercero Vendedor
        {
            get;
            set;
        }


        public string ListPrecioID
        {
            get;
            set;
        }

        public Dictionary<string, string> SalesCompanySettings
        {
            get;
            set;
        }

        public Dictionary<string, string> InventoryCompanySettings
        {
            get;
            set;
        }

        public itart CurrentNewItart
        {
            get;
            set;
        }

        public itfpago CurrentNewItfpago
        {
            get;
            set;
        }
    }
}
