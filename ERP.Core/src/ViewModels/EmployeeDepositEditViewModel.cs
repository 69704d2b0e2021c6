/*
 * Backs the form for editing an existing employee deposit, with the same cascading company,
 * database and deposit lookup lists as the add form. Each list loads on first read, and changing
 * CompanyId or DatabaseId clears the lists that depend on it. On construction, InitializeViewModel
 * recovers the company from the link between companies and databases, so the company selection
 * starts filled in. Saving puts the entity into the parent inner list's collection. Deleting takes
 * it out and, for a stored entity, also removes it from the parent list's database context.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.Dialogs;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Interfaces.Models;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Domain.Utilities.String;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// EmployeeDepositEditViewModel provides editing logic for EmployeeDeposit entities.
    /// Inherits from BaseEditViewModel<EmployeeDepositModel, EmployeeDeposit>, which provides basic editing configurations.
    /// This class adds specific logic for editing EmployeeDeposit entities, including data manipulation.
    /// </summary>
    public class EmployeeDepositEditViewModel : BaseEditViewModel<EmployeeDepositModel, EmployeeDeposit>
    {
        #region Properties

        /// <summary>
        /// Null until first read; there is no setter, so once loaded the company list stays cached
        /// for this view model.
        /// </summary>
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
                        // Only non-deleted links belonging to the session's user are kept, and
                        // Distinct stops a company linked twice from becoming a duplicate
                        // dictionary key.
                        var companiesAuthenticationEntities = DbContext.CompaniesAuthenticationEntities.Where(x => x.AuthenticationEntity.UserId == userId && !x.isDeleted);
                        _companiesItems = companiesAuthenticationEntities.Select(x => x.Company).Distinct().ToList().Select(x => new { Key = x.Id, Value = x.Code }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _companiesItems;
            }
        }
        private Dictionary<int, string> _databasesItems = null;
        public Dictionary<int, string> DatabasesItems
        {
            get
            {
                // With CompanyId 0, for example when no link was found at initialization, this
                // returns null and no databases are offered.
                if (_databasesItems == null && !((int?)CompanyId).IsNullOrZero())
                {
                    using (AuthenticationDatabaseContainer authenticationContext = new AuthenticationDatabaseContainer())
                    {
                        // Loaded through a separate authentication context that is disposed right
                        // after. A null CatalogName is shown as an empty string.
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
                // Deposits are only loaded once DatabaseId is non-zero.
                if (_depositsItems == null && !((int?)DatabaseId).IsNullOrZero())
                {
                    // The connection string is built from Model.Database, and the context is
                    // closed once the dictionary is built.
                    using (ErpDatabaseContainer databaseContext = new ErpDatabaseContainer(DatabaseContextManager.BuildConnectionString(Model.Database)))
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
        private int _companyId = 0;
        public int CompanyId
        {
            get
            {
                return _companyId;
            }
            set
            {
                // The field is set before the caches are cleared, so the getters triggered by the
                // notifications read the new company.
                _companyId = value;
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
                // Stored straight on the model, so the edited entity carries the new database.
                // Only the deposit list depends on it and is cleared.
                Model.DatabaseId = value;
                DepositsItems = null;
                NotifyPropertyChanged(nameof(DatabaseId));
            }
        }
        public AuthenticationDatabaseContainer _dbContext = null;
        /// <summary>
        /// Created lazily and reused by CompaniesItems and InitializeViewModel.
        /// </summary>
        public AuthenticationDatabaseContainer DbContext { get { if (_dbContext == null) { _dbContext = new AuthenticationDatabaseContainer(); } return _dbContext; } set { _dbContext = value; } }
        #endregion
        #region Constructors

        public EmployeeDepositEditViewModel(EmployeesDepositsInnerEditableListViewModel editableListViewModel, EmployeeDepositModel model) : base(editableListViewModel, model)
        {
            // Resolves the company as soon as the view model is built.
            InitializeViewModel();
        }

        #endregion
        #region Methods
        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
            // Writes the field directly, skipping the setter, so no caches are cleared and no
            // notification fires. FirstOrDefault yields 0 when no non-deleted link exists. If
            // several companies share the database, the first row returned wins.
            _companyId = (from ced in DbContext.CompaniesDatabases where ced.DatabaseId == Model.Entity.DatabaseId && !ced.isDeleted select ced.CompanyId).FirstOrDefault();
        }

        /// <summary>
        /// Asynchronously saves the changes made to a EmployeeDeposit entity.
        /// This method adds the EmployeeDeposit entity to the source collection if it doesn't already exist,
        /// then notifies the source list of changes to the EmployeeDeposit items list.
        /// </summary>
        /// <returns>
        /// A boolean indicating if the save operation was successful (true) or not (false).
        /// </returns>
        public override async Task<bool> SaveAsync()
        {
            // Returns true in every case, with no validation. The Contains check keeps a repeated
            // save from adding the entity twice, and no database write happens here.
            if (!SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity))
                SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);

            SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(SourceInnerEditableListViewModel.ModelsList));

            return true;
        }

        /// <summary>
        /// Deletes the current EmployeeDeposit entity from the source collection and the database.
        /// This method is responsible for performing the EmployeeDeposit deletion operation, ensuring
        /// it's removed both from the application's UI collection and persisted storage.
        /// </summary>
        public override void Delete()
        {
            // The row leaves the parent list first. Only a stored entity (IsNew false) is also
            // removed from the parent list's DbContext set, because a new one was never added
            // there.
            SourceInnerEditableListViewModel.FatherCollection.Remove(Model.Entity);
            if (!Model.Entity.IsNew)
                (SourceInnerEditableListViewModel as EmployeesDepositsInnerEditableListViewModel).DbContext.EmployeesDeposits.Remove(Model.Entity);

            // Raising ModelsList lets the parent list rebuild its rows from the changed
            // collection.
            SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(SourceInnerEditableListViewModel.ModelsList));
        }

        #endregion
    }
}
