/*
 * Edits one employee-to-cost-center link inside a parent inner list and feeds three bound combo
 * boxes: companies, databases and cost centers. Companies come from the current session user's
 * authentication rows. Databases depend on the chosen company, and cost centers on the chosen
 * database. Setting CompanyId or DatabaseId clears the dependent cache, and the next read of that
 * list queries it again. Save and delete only change the parent's shared collection, and for
 * deletes also its DbContext; the parent list notifies its views through "ModelsList".
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using ERP.Core.Models;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.ViewModels
{
    public class EmployeeCostCenterEditViewModel : BaseEditViewModel<EmployeeCostCenterModel, EmployeeCostCenter>
    {
        #region Attributes

        /// <summary>
        /// Lazy caches for the combo lists; null means "load on next get".
        /// </summary>
        private Dictionary<int, string> _databasesItems;

        private Dictionary<int, string> _companiesItems;

        private Dictionary<int, string> _costCentersItems;

        private int _companyId;

        #endregion

        #region Public Properties

        public Dictionary<int, string> DatabasesItems
        {
            set
            {
                _databasesItems = value;
                NotifyPropertyChanged(nameof(DatabasesItems));
            }
            get
            {
                // Stays null while CompanyId is zero, so the database combo is empty until a
                // company is known.
                if (_databasesItems == null && !CompanyId.IsNullOrZero())
                {
                    using (AuthenticationDatabaseContainer dbContext = new AuthenticationDatabaseContainer())
                    {
                        // ToList ends the query, so the projection with the "" fallback for a null
                        // CatalogName runs in memory.
                        _databasesItems = dbContext.CompaniesDatabases.Where(x => !x.isDeleted && x.CompanyId == CompanyId)
                            .Include("Database").Select(x => x.Database)
                            .ToList().Select(x => new {Key = x.Id, Value = x.CatalogName ?? ""})
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _databasesItems;
            }
        }

        public Dictionary<int, string> CompaniesItems
        {
            get
            {
                if (_companiesItems == null)
                {
                    using (new CompanyModel())
                    {
                        // With no current session, userId is null and the filter compares UserId
                        // with null.
                        var userId = SessionHandler.CurrentSession?.UserId;
                        var companiesAuthenticationsEntities =
                            DbContext.CompaniesAuthenticationEntities.Where(x =>
                                x.AuthenticationEntity.UserId == userId && !x.isDeleted);

                        // Distinct removes repeats when the user has several authentication rows
                        // for one company; without it ToDictionary would throw on the duplicate
                        // Id.
                        _companiesItems = companiesAuthenticationsEntities.Select(x => x.Company).Distinct().ToList()
                            .Select(x => new {Key = x.Id, Value = x.Code})
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _companiesItems;
            }
        }

        public Dictionary<int, string> CostCentersItems
        {
            set
            {
                _costCentersItems = value;
                NotifyPropertyChanged(nameof(CostCentersItems));
            }
            get
            {
                // The guard reads Model.Entity.DatabaseId, but the connection string is built from
                // Model.Database, so both must point at the same database.
                if (_costCentersItems == null && !Model.Entity.DatabaseId.IsNullOrZero())
                {
                    using (ErpDatabaseContainer dbContext =
                        new ErpDatabaseContainer(DatabaseContextManager.BuildConnectionString(Model.Database)))
                    {
                        // Each read opens a separate ErpDatabaseContainer for the selected
                        // database and disposes it once the list has been copied into memory.
                        _costCentersItems = dbContext.CostCenters.Where(x => !x.IsDeleted).ToList()
                            .Select(x => new { Key = x.Id, Value = x.Description ?? "" })
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _costCentersItems;
            }
        }

        public int CompanyId
        {
            get => _companyId;
            set
            {
                _companyId = value;
                // Going through the DatabasesItems setter raises its change event, so bindings
                // read it again and reload for the new company. For example, switching from
                // company 3 to 5 empties the cache, and the next get queries with CompanyId 5.
                DatabasesItems = null;
                NotifyPropertyChanged(nameof(CompanyId));
            }
        }

        public int DatabaseId
        {
            set
            {
                Model.DatabaseId = value;
                // Clears the cost-center cache the same way, so the list follows the newly chosen
                // database.
                CostCentersItems = null;
                NotifyPropertyChanged(nameof(DatabaseId));
            }
            get => Model.DatabaseId;
        }

        #endregion
        /// <summary>
        /// Backing store for DbContext; a context assigned from outside is used as it is.
        /// </summary>
        public AuthenticationDatabaseContainer _dbContext;

        public AuthenticationDatabaseContainer DbContext
        {
            set => _dbContext = value;
            // Created on first use when none was assigned. The companies query and
            // InitializeViewModel both use this one context.
            get => _dbContext ?? (_dbContext = new AuthenticationDatabaseContainer());
        }
        public EmployeeCostCenterEditViewModel(
            EmployeeCostCentersInnerEditableListViewModel editableListViewModel, EmployeeCostCenterModel model)
            : base(editableListViewModel, model)
        {
            InitializeViewModel();
        }

        #region Base Overrides

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
            // Writes the field rather than the property, so no reset or notification fires during
            // setup. FirstOrDefault yields 0 when no link row exists, which leaves DatabasesItems
            // unloaded.
            _companyId = DbContext.CompaniesDatabases.Where(x => x.DatabaseId == Model.Entity.DatabaseId && !x.isDeleted)
                .Select(x => x.CompanyId).FirstOrDefault();
        }
        public override async Task<bool> SaveAsync()
        {
            // The Contains check stops a second copy being added when an existing entry is edited.
            // This method writes nothing to a database, and it always reports success.
            if (!SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity))
            {
                SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);
            }
            
            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");

            return true;
        }
         

        public override void Delete()
        {
            // The entry leaves the visible collection first.
            SourceInnerEditableListViewModel.FatherCollection.Remove(Model.Entity);
            // New entries only exist in the collection, so only stored ones are removed from the
            // parent list's shared context. The cast requires the source to be an
            // EmployeeCostCentersInnerEditableListViewModel.
            if (!Model.Entity.IsNew)
            {
                (SourceInnerEditableListViewModel as EmployeeCostCentersInnerEditableListViewModel).DbContext.EmployeesCostCenters.Remove(Model.Entity);
            }
           
            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
        }

        #endregion
    }
}
