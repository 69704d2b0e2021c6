/*
 * Drives the dialog that edits an existing role cost center, with the same three lookups as the
 * add dialog: companies of the current user, databases of the chosen company and cost centers of
 * the chosen database. The constructor calls InitializeViewModel, which recovers the company from
 * the entity's database so the database list can load for an existing row. Changing CompanyId
 * clears only the database list, while changing DatabaseId clears the cost center list. Saving and
 * deleting touch only the entity and the parent list's collection, and Delete marks the entity
 * deleted rather than removing it.
 */
using System;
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
    public class RoleCostCenterEditViewModel :
        BaseEditViewModel<RoleCostCenterModel, RoleCostCenter>
    {
        #region Data Members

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
                // Nothing is loaded while CompanyId is 0, which is the case when
                // InitializeViewModel found no active link for the entity's database; the getter
                // then returns null.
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
                if (_companiesItems == null)
                {
                    using (new CompanyModel())
                    {
                        var userId = SessionHandler.CurrentSession?.UserId;
                        var employees = DbContext.CompaniesAuthenticationEntities.Where(x => x.AuthenticationEntity.UserId == userId && x.isDeleted == false);
                        // Distinct leaves one entry per company even when the user has several
                        // links to it, so ToDictionary sees each id once.
                        _companiesItems = employees.Select(x => x.Company).Distinct().ToList().Select(x => new { Key = x.Id, Value = x.Code })
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _companiesItems;
            }
        }
        
        public Dictionary<int, string> CostCentersItems
        {
            get
            {
                // Unlike the add dialog, this guard reads the entity's DatabaseId directly, and
                // the connection is built from Model.Database.
                if (_costCentersItems == null && !Model.Entity.DatabaseId.IsNullOrZero())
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
                // Only the database list is cleared here; the cost center list keeps its contents
                // until DatabaseId changes.
                DatabasesItems = null;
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
                // Clearing the cache makes the next read of CostCentersItems query the newly
                // chosen database.
                CostCentersItems = null;
                NotifyPropertyChanged("DatabaseId");
            }
        }

        public AuthenticationDatabaseContainer DbContext
        {
            get
            {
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

        public RoleCostCenterEditViewModel(RoleCostCentersInnerEditableListViewModel editableListViewModel,
            RoleCostCenterModel model) :
            base(editableListViewModel, model)
        {
            InitializeViewModel();
        }

        #endregion

        #region Methods

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
            // Writes the field rather than the property, so no caches are cleared and no
            // notification is raised. FirstOrDefault yields 0 when no active link exists, and when
            // there are several links the first company returned is used.
            _companyId = DbContext.CompaniesDatabases.Where(x => x.DatabaseId == Model.Entity.DatabaseId && x.isDeleted == false).Select(x => x.CompanyId).FirstOrDefault();
        }

        public override async Task<bool> SaveAsync()
        {
            // Adds the entity only if the parent collection lacks it, then notifies so the list
            // redraws.
            if (SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity) == false)
            {
                SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);
            }

            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
            return true;
        }

        public override void Delete()
        {
            // A soft delete: the entity stays in the collection, and the list's predicate on
            // isDeleted hides it after the notification.
            Model.Entity.isDeleted = true;
            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
        }

        #endregion
    }
}
