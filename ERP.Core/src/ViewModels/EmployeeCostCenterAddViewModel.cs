/*
 * Backs an add form for an employee cost center entry, where the user picks a company, then a
 * database, then a cost center. Companies come from the current session user's access permissions.
 * Databases come from those linked to the chosen company, and cost centers are read from the
 * chosen database. Each list loads lazily on first read and is set back to null when a selection
 * above it changes, so the next read reloads it. Saving only puts the model's entity into the
 * parent list's FatherCollection and refreshes that list; Cancel does nothing.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Domain;
using ERP.Domain.Components;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Input;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.ViewModels
{
    public class EmployeeCostCenterAddViewModel : BaseAddViewModel<EmployeeCostCenterModel, EmployeeCostCenter>
    {
        /// <summary>
        /// Cached combo lists keyed by entity id with display text; null means not loaded yet,
        /// which makes the getter query again.
        /// </summary>
        private Dictionary<int, string> _databasesItems;
        private Dictionary<int, string> _companiesItems;
        private Dictionary<int, string> _costCentersItems;
        /// <summary>
        /// Authentication context used by CompaniesItems; the DbContext getter creates it on first
        /// read and keeps it in this field, unlike the short-lived contexts the other getters open
        /// and dispose.
        /// </summary>
        public ERP.Database.Authentication.AuthenticationDatabaseContainer _dbContext;
        /// <summary>
        /// The company is not stored on the model; it only drives which databases are offered.
        /// </summary>
        private int _companyId;

        public Dictionary<int, string> DatabasesItems
        {
            get
            {
                // Stays null while no company is chosen. Loads databases linked to the company
                // through non-deleted CompaniesDatabases rows, and a null CatalogName shows as
                // empty text. ToList runs the query before the pairs are built in memory.
                if (_databasesItems == null && !CompanyId.IsNullOrZero())
                {
                    using (var context = new AuthenticationDatabaseContainer())
                    {
                        _databasesItems = context.CompaniesDatabases.Where(x => !x.isDeleted && x.CompanyId == CompanyId).Include("Database").Select(x => x.Database).ToList().Select(x => new KeyValuePair<int, string>(x.Id, x.CatalogName ?? "")).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _databasesItems;
            }
            set
            {
                _databasesItems = value;

                // CompanyId sets this to null and raises the change, so the bound combo reads
                // again and the getter reloads for the new company.
                NotifyPropertyChanged(nameof(DatabasesItems));
            }
        }

        public Dictionary<int, string> CompaniesItems
        {
            get
            {
                if (_companiesItems == null)
                {
                    // Lists non-deleted permission rows of the session user. Distinct drops
                    // companies reached through more than one permission, since ToDictionary would
                    // throw on a repeated id.
                    var userId = SessionHandler.CurrentSession?.UserId;
                    var companyAccessPermissions = DbContext.CompaniesAuthenticationEntities.Where(x => x.AuthenticationEntity.UserId == userId && !x.isDeleted);
                    _companiesItems = companyAccessPermissions.Select(x => x.Company).Distinct().ToList().Select(x => new KeyValuePair<int, string>(x.Id, x.Code)).ToDictionary(x => x.Key, x => x.Value);
                }

                // There is no setter, so this list is loaded once per view model and never reset.
                return _companiesItems;
            }
        }

        public Dictionary<int, string> CostCentersItems
        {
            get
            {
                // Needs a nonzero DatabaseId. The connection string is built from Model.Database,
                // and a fresh context is opened for each load and disposed once the list is read.
                if (_costCentersItems == null && !DatabaseId.IsNullOrZero())
                {
                    using (var context = new ErpDatabaseContainer(DatabaseContextManager.BuildConnectionString(Model.Database)))
                    {
                        _costCentersItems = context.CostCenters.Where(x => !x.IsDeleted).ToList().Select(x => new KeyValuePair<int, string>(x.Id, x.Description ?? "")).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _costCentersItems;
            }
            set
            {
                _costCentersItems = value;

                NotifyPropertyChanged(nameof(CostCentersItems));
            }
        }

        /// <summary>
        /// A new company clears both dependent lists; Model.DatabaseId itself is left as it was.
        /// </summary>
        public int CompanyId
        {
            get => _companyId;
            set
            {
                _companyId = value;
                DatabasesItems = null;
                CostCentersItems = null;

                NotifyPropertyChanged(nameof(CompanyId));
            }
        }

        /// <summary>
        /// Stored on the model, so it is part of the saved entity. Changing it drops the cost
        /// center list, which then reloads from the new database.
        /// </summary>
        public int DatabaseId
        {
            get => Model.DatabaseId;
            set
            {
                Model.DatabaseId = value;
                CostCentersItems = null;

                NotifyPropertyChanged(nameof(DatabaseId));
            }
        }

        public ERP.Database.Authentication.AuthenticationDatabaseContainer DbContext
        {
            get
            {
                if (_dbContext == null)
                {
                    _dbContext = new ERP.Database.Authentication.AuthenticationDatabaseContainer();
                }

                return _dbContext;
            }
            set
            {
                _dbContext = value;
            }
        }

        public EmployeeCostCenterAddViewModel(EmployeeCostCentersInnerEditableListViewModel editableListViewModel, EmployeeCostCenterModel entityModel) : base(editableListViewModel, entityModel)
        {

        }

        /// <summary>
        /// The entity only reaches the parent collection in SaveAsync, so cancelling leaves that
        /// collection untouched.
        /// </summary>
        public override async Task CancelAsync()
        {

        }

        /// <summary>
        /// Adds to the parent's in-memory collection, and the Contains check stops a second add
        /// when the entity is already listed. Notifying ModelsList makes the list view refresh.
        /// Always returns true.
        /// </summary>
        public override async Task<bool> SaveAsync()
        {
            if (!SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity))
            {
                SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);
            }

            SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(SourceInnerEditableListViewModel.ModelsList));

            return true;
        }
    }
}
