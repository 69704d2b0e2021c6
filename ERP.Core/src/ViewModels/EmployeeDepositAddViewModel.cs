/*
 * Backs the form for adding an employee deposit with three cascading lookup lists: the companies
 * the session user is linked to, the databases of the chosen company, and the deposits stored in
 * the chosen database. Each list is loaded on first read and cached in its field. Setting
 * CompanyId clears the database and deposit lists, and setting DatabaseId clears the deposit list,
 * so the next read reloads them for the new selection. Saving only places the entity in the parent
 * inner list's collection and asks that list to refresh.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Core.UserControls.Dialogs;
using ERP.Database.Authentication;
using ERP.Domain.Components;
using ERP.Domain.Interfaces.Models;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using ERP.Database;
using System.Windows;
using ERP.Domain;
using System.Windows.Controls;
using ERP.Core.UserControls.ApplicationFunctionalities;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// The ViewModel for adding a new entity of type EmployeeDeposit.
    /// Inherits from BaseAddViewModel<EmployeeDepositModel, EmployeeDeposit>, providing common add operations.
    /// Additional properties or methods specific to the addition of EmployeeDeposit entities can be added here.
    /// </summary>
    public class EmployeeDepositAddViewModel : BaseAddViewModel<EmployeeDepositModel, EmployeeDeposit>
    {
        #region Properties

        /// <summary>
        /// Null means not loaded yet: the getter fills it on first read, and the setter is used to
        /// clear it.
        /// </summary>
        private Dictionary<int, string> _databasesItems = null;
        public Dictionary<int, string> DatabasesItems
        {
            get
            {
                // IsNullOrZero on the cast int only rules out 0, so while no company is chosen the
                // getter returns null and the list stays empty.
                if (_databasesItems == null && !((int?)CompanyId).IsNullOrZero())
                {
                    using (AuthenticationDatabaseContainer authenticationContext = new AuthenticationDatabaseContainer())
                    {
                        // The query runs in its own short-lived authentication context rather than
                        // DbContext and skips deleted links. A missing CatalogName becomes an
                        // empty string.
                        _databasesItems = authenticationContext.CompaniesDatabases.Where(x => !x.isDeleted && x.CompanyId == CompanyId).Include("Database").Select(x => x.Database).ToList().Select(x => new { Key = x.Id, Value = x.CatalogName ?? "" }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _databasesItems;
            }
            set
            {
                _databasesItems = value;
                NotifyPropertyChanged(nameof(DatabasesItems));
            }
        }
        private Dictionary<int, string> _depositsItems = null;
        public Dictionary<int, string> DepositsItems
        {
            get
            {
                if (_depositsItems == null && !((int?)DatabaseId).IsNullOrZero())
                {
                    // Deposits are read from the chosen ERP database, so a separate context is
                    // opened with a connection string built from Model.Database and disposed once
                    // the dictionary is filled.
                    using (ErpDatabaseContainer databaseContext = new ErpDatabaseContainer(DatabaseContextManager.BuildConnectionString(this.Model.Database)))
                    {
                        _depositsItems = databaseContext.Deposits.Where(x => !x.IsDeleted).ToList().Select(x => new { Key = x.Id, Value = x.Description ?? "" }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _depositsItems;
            }
            set
            {
                _depositsItems = value;
                NotifyPropertyChanged(nameof(DepositsItems));
            }
        }
        private Dictionary<int, string> _companiesItems = null;
        public Dictionary<int, string> CompaniesItems
        {
            get
            {
                if (_companiesItems == null)
                {
                    using (CompanyModel companyModel = new CompanyModel())
                    {
                        int? userId = SessionHandler.CurrentSession?.UserId;
                        // The user's non-deleted company links are queried through the shared
                        // DbContext.
                        var companiesAuthenticationEntities = DbContext.CompaniesAuthenticationEntities.Where(x => x.AuthenticationEntity.UserId == userId && !x.isDeleted);
                        // Distinct keeps a company reached through two links from becoming a
                        // duplicate key for ToDictionary.
                        _companiesItems = companiesAuthenticationEntities.Select(x => x.Company).Distinct().ToList().Select(x => new { Key = x.Id, Value = x.Code }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _companiesItems;
            }
        }
        private int _companyId = 0;
        public int CompanyId
        {
            get
            {
                return _companyId;
            }
            set
            {
                _companyId = value;
                // Clearing both caches through their setters raises their change notifications, so
                // bound lists read the getters again and reload for the new company.
                DatabasesItems = null;
                DepositsItems = null;
                NotifyPropertyChanged(nameof(CompanyId));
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
                // Only the deposit list depends on the database, so only it is cleared. The value
                // lives on the model, not in a field.
                DepositsItems = null;
                NotifyPropertyChanged(nameof(DatabaseId));
            }
        }
        public AuthenticationDatabaseContainer _dbContext = null;
        /// <summary>
        /// Created on first use and kept for the life of the view model. CompaniesItems queries
        /// through it.
        /// </summary>
        public AuthenticationDatabaseContainer DbContext { get { if (_dbContext == null) { _dbContext = new AuthenticationDatabaseContainer(); } return _dbContext; } set { _dbContext = value; } }
        #endregion
        public EmployeeDepositAddViewModel(EmployeesDepositsInnerEditableListViewModel editableListViewModel, EmployeeDepositModel entityModel) : base(editableListViewModel, entityModel)
        {
        }
        /// <summary>
        /// Empty body: cancelling changes neither the collection nor the model.
        /// </summary>
        public override async Task CancelAsync()
        {
        }

        public override async Task<bool> SaveAsync()
        {
            // The Contains check keeps a repeated save from adding the same entity twice. Nothing
            // is written to the database here, and the result is always true.
            if (!SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity))
                SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);

            SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(SourceInnerEditableListViewModel.ModelsList));

            return true;
        }
    }

}
