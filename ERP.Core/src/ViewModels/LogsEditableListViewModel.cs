using ERP.Core.Helpers;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain;
using MongoDB.Driver;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// View model that loads the whole audit collection once, at construction, and exposes it for
    /// binding.
    /// </summary>
    public class LogsEditableListViewModel : BaseViewModel
    {
        private List<Audit> _auditList;
        /// <summary>
        /// Property para declarar filtro para la consulta de MongoDB
        /// </summary>
        FilterDefinition<Audit> filter;
        public List<Audit> AuditList
        {
            get
            {
                return _auditList;
            }
            set
            {
                _auditList = value;
                // Raises change notification so bound views refresh when the list is replaced.
                NotifyPropertyChanged("AuditList");
            }
        }

        /// <summary>
        /// La propiedad ShouldPaginate indica si se realiza paginación o no
        /// por defecto; es true.
        /// </summary>
        public LogsEditableListViewModel(bool shouldPaginate = true) : base(true)
        {
            filter = Builders<Audit>.Filter.Empty;
            // Empty filter matches every document, so the full collection is read synchronously
            // here; opening the screen blocks until the query returns, and a driver exception
            // escapes the constructor.
            AuditList = AuditsManager.collection.Find(filter).ToList();  
        }
    }
}
