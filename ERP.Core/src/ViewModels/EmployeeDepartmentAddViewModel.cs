/*
 * Backs the dialog for adding an employee's department assignment, offering three cascading
 * choices: companies the current user may access, the databases linked to the chosen company, and
 * the departments stored in the chosen database. Each choice list is loaded lazily on first read
 * and then cached. Setting CompanyId clears the database and department lists, and setting
 * DatabaseId clears the department list, so bindings reload them for the new selection. Saving
 * writes nothing to a database: it puts the entity into the parent list's collection and tells
 * that list to refresh.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ERP.Core.Models;
using ERP.Core.UserControls.Dialogs;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using System.Diagnostics.CodeAnalysis;

namespace ERP.Core.ViewModels
{
    public class EmployeeDepartmentAddViewModel : BaseAddViewModel<EmployeeDepartmentModel, EmployeeDepartment>
    {
        #region Attributes

        /// <summary>
        /// These are the cached choice lists; null means not yet loaded, or cleared by a selection
        /// change.
        /// </summary>
        private Dictionary<int, string> _databasesItems;
        private Dictionary<int, string> _departmentsItems;
        private Dictionary<int, string> _companiesItems;
        /// <summary>
        /// The selected company lives only in the view model, while the selected database is stored
        /// on Model.
        /// </summary>
        private int _companyId;
        public AuthenticationDatabaseContainer _dbContext = null;

        #endregion

        #region Properties

        /// <summary>
        /// Returns null while no company is selected (CompanyId 0). Otherwise it loads that
        /// company's non-deleted database links once, keyed by database Id with the catalog name as
        /// text, using a short-lived context. Two links to the same database would give a duplicate
        /// key and make ToDictionary throw.
        /// </summary>
        public Dictionary<int, string> DatabasesItems
        {
            get
            {
                if( _databasesItems == null && !((int?)CompanyId).IsNullOrZero() )
                {
                    using (AuthenticationDatabaseContainer dbContext = new())
                    {
                        _databasesItems = dbContext.CompaniesDatabases.Include(nameof(Database))
                                                                      .Where( x => !x.isDeleted && x.CompanyId == CompanyId)
                                                                      .Select( x => x.Database )
                                                                      .ToList()
                                                                      .Select( x => new { key = x.Id, value = x.CatalogName ?? "" } )
                                                                      .ToDictionary( x => x.key, x => x.value);
                    }
                }
                return _databasesItems;
            }
            set
            {
                _databasesItems = value;
                // Raising the change makes bindings re-read the getter, which reloads the list
                // when the field was cleared.
                NotifyPropertyChanged(nameof(DatabasesItems));
            }
        }
        public Dictionary<int, string> DepartmentsItems
        {
            get
            {
                if( _departmentsItems == null && !((int?)DatabaseId).IsNullOrZero() )
                {
                    // Departments live in the selected company database, so a separate context is
                    // opened on a connection string built from Model.Database.
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.BuildConnectionString(Model.Database, null)))
                    {
                        _departmentsItems = dbContext.Departments
                                                     .Where( x => !x.IsDeleted )
                                                     .ToList()
                                                     .Select(x => new { key = x.Id, value = x.Description ?? "" })
                                                     .ToDictionary( x => x.key, x => x.value );
                    }
                }
                return _departmentsItems;
            }
            set
            {
                _departmentsItems = value;
                NotifyPropertyChanged(nameof(DepartmentsItems));
            }
        }
        /// <summary>
        /// Loads, once, the companies reachable through the current session user's non-deleted
        /// authentication links, keyed by company Id with the company code as text. Distinct
        /// removes duplicates when one company is reached through several links. There is no
        /// setter, so the list stays cached for the life of this view model.
        /// </summary>
        public Dictionary<int, string> CompaniesItems
        {
            get
            {
                if ( _companiesItems == null )
                {
                    using (CompanyModel model = new())
                    {
                        var userId = SessionHandler.CurrentSession?.UserId;

                        var companyEntities = DbContext.CompaniesAuthenticationEntities
                                                                 .Where(x => x.AuthenticationEntity.UserId == userId && !x.isDeleted);

                        _companiesItems = companyEntities.Select(x => x.Company).Distinct()
                                                   .ToList()
                                                   .Select(x => new { key = x.Id, value = x.Code })
                                                   .ToDictionary(x => x.key, x => x.value);
                    }
                }

                return _companiesItems;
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
                // Example: switching from company 3 to company 5 clears both lists, so the next
                // reads query company 5's databases and reload the departments.
                _companyId = value;
                DatabasesItems = null;
                DepartmentsItems = null;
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
                // The chosen database is stored on the entity itself, and only the department list
                // depends on it.
                Model.DatabaseId = value;
                DepartmentsItems = null;
                NotifyPropertyChanged(nameof(DatabaseId));
            }
        }
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "Reviewed. Suppression is OK here.")]
        public AuthenticationDatabaseContainer DbContext
        {
            get
            {
                // Created on first use and then kept, so every CompaniesItems read uses one
                // authentication context.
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

        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "Reviewed. Suppression is OK here.")]
        public EmployeeDepartmentAddViewModel(EmployeesDepartmentsInnerEditableListViewModel editableListViewModel, EmployeeDepartmentModel entityModel) : base(editableListViewModel, entityModel)
        {
        }

        #endregion

        #region Methods

        [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1400:AccessModifierMustBeDeclared", Justification = "Reviewed. Suppression is OK here.")]
        public override async Task CancelAsync()
        {
        }

        [SuppressMessage("StyleCop.CSharp.AccessModifierRules", "SA1204:StaticElementsMustAppearBeforeInstanceElements", Justification = "Reviewed. Suppression is OK here."), SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1400:AccessModifierMustBeDeclared", Justification = "Reviewed. Suppression is OK here."), SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "Reviewed. Suppression is OK here.")]
        public override async Task<bool> SaveAsync()
        {

            // The Contains check stops a second save of the same dialog from adding the entity
            // twice.
            if (!(SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity)))
            {
                SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);
            }
            // Notifying ModelsList makes bindings on the parent list re-read it. This method
            // returns true in every case.
            SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(SourceInnerEditableListViewModel.ModelsList));

            return true;
        }

        #endregion

    }
}
