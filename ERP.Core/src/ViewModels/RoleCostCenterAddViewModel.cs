/*
 * Drives the dialog that adds a role cost center and offers three cascading lookups: companies
 * linked to the current session's user, databases linked to the chosen company, and non-deleted
 * cost centers in the chosen database. Each lookup is a lazily loaded dictionary of id to display
 * text. Setting CompanyId clears the database and cost center caches, and setting DatabaseId
 * clears the cost center cache. The change notifications make bound controls read the getters
 * again, which reloads them. Saving only puts the entity into the parent list's collection, and
 * nothing is written to a database here.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.ViewModels
{
    public class RoleCostCenterAddViewModel :
        BaseAddViewModel<RoleCostCenterModel, RoleCostCenter>
    {
        #region Data Members

        /// <summary>
        /// Cached lookups keyed by entity id; null means the lookup has not been loaded yet or was
        /// cleared by a selection change.
        /// </summary>
        private Dictionary<int, string> _databasesItems;
        private Dictionary<int, string> _companiesItems;
        private Dictionary<int, string> _costCentersItems;

        private int _companyId;

        #endregion

        #region Public properties

        public Dictionary<int, string> DatabasesItems
        {
            get
            {
                // While no company is chosen (CompanyId is 0), nothing is queried and the getter
                // returns null. ToList runs the query before the in-memory projection, and a null
                // CatalogName becomes an empty string.
                if (_databasesItems == null && !CompanyId.IsNullOrZero())
                {
                    using (var context = new AuthenticationDatabaseContainer())
                    {
                        _databasesItems = context.CompaniesDatabases.Where(x => x.isDeleted == false && x.CompanyId == CompanyId)
                            .Include("Database").Select(x => x.Database).ToList().Select(x => new { Key = x.Id, Value = x.CatalogName ?? "" })
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _databasesItems;
            }
            set
            {
                _databasesItems = value;
                NotifyPropertyChanged("DatabasesItems");
            }
        }

        public Dictionary<int, string> CompaniesItems
        {
            get
            {
                // There is no setter, so the companies are loaded once per view model. Distinct
                // leaves a single entry per company when the user has several links to it, which
                // keeps ToDictionary from meeting a repeated id.
                if (_companiesItems == null)
                {
                    var userId = SessionHandler.CurrentSession?.UserId;
                    var employees = DbContext.CompaniesAuthenticationEntities.Where(x => x.AuthenticationEntity.UserId == userId && x.isDeleted == false);
                    _companiesItems = employees.Select(x => x.Company).Distinct().ToList().Select(x => new { Key = x.Id, Value = x.Code })
                        .ToDictionary(x => x.Key, x => x.Value);
                }
                return _companiesItems;
            }
        }
        
        public Dictionary<int, string> CostCentersItems
        {
            get
            {
                // The guard reads DatabaseId, while the connection string is built from
                // Model.Database; a DatabaseId of 0 leaves the list null.
                if (_costCentersItems == null && !DatabaseId.IsNullOrZero())
                {
                    using (var database =
                        new ErpDatabaseContainer(
                            DatabaseContextManager
                                .BuildConnectionString(Model.Database))
                    )
                    {
                        _costCentersItems = database.CostCenters.Where(x => x.IsDeleted == false).ToList()
                            .Select(x => new { Key = x.Id, Value = x.Description ?? ""})
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _costCentersItems;
            }
            set
            {
                _costCentersItems = value;
                NotifyPropertyChanged("CostCentersItems");
            }
        }

        public int CompanyId
        {
            get
            {
                return _companyId;
            }
            set
            {
                _companyId = value;
                // Clearing both caches makes the next read reload the databases for the new
                // company and drops the cost centers of the previous database.
                DatabasesItems = null;
                CostCentersItems = null;
                NotifyPropertyChanged("CompanyId");
            }
        }
        
        public int DatabaseId
        {
            get
            {
                return Model.DatabaseId;
            }
            set
            {
                Model.DatabaseId = value;
                CostCentersItems = null;
                NotifyPropertyChanged("DatabaseId");
            }
        }

        public AuthenticationDatabaseContainer DbContext
        {
            get
            {
                // Created on first use and kept for the view model's lifetime; it backs
                // CompaniesItems.
                if (_dbContext == null)
                {
                    _dbContext = new AuthenticationDatabaseContainer();
                }
                return _dbContext;
            }
            set
            {
                _dbContext = value;
            }
        }
        #endregion

        #region Constructors

        public AuthenticationDatabaseContainer _dbContext;

        public RoleCostCenterAddViewModel(RoleCostCentersInnerEditableListViewModel editableListViewModel,
            RoleCostCenterModel entityModel) :
            base(editableListViewModel, entityModel)
        { }

        #endregion

        #region Methods

        public override async Task CancelAsync()
        {
        }

        public override async Task<bool> SaveAsync()
        {
            // The Contains check keeps a second save from adding the same entity twice. The
            // notification then makes the parent list refresh its rows.
            if (SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity) == false)
            {
                SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);
            }

            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
            return true;
        }

        #endregion
    }
}
