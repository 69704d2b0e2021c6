/*
 * Backs the dialog for editing an existing employee-department assignment, with the same cascading
 * company, database and department choices as the add dialog. InitializeViewModel works out the
 * company from the entity's database, so the company choice starts filled in. Saving and deleting
 * only change the parent list's collection. Deleting a stored row also marks it for removal in
 * that list's context, and no SaveChanges is called here.
 */
using System.Collections.Generic;
using System.Linq;
using ERP.Core.Models;
using ERP.Core.UserControls.Dialogs;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using System.Threading.Tasks;
using System.Diagnostics.CodeAnalysis;

namespace ERP.Core.ViewModels
{
    public class EmployeeDepartmentEditViewModel : BaseEditViewModel<EmployeeDepartmentModel, EmployeeDepartment>
    {
        #region Attributes

        /// <summary>
        /// These choice lists are filled lazily; null forces a reload on the next read.
        /// </summary>
        private Dictionary<int, string> _databasesItems;
        private Dictionary<int, string> _departmentsItems;
        private Dictionary<int, string> _companiesItems;
        private int _companyId;
        public AuthenticationDatabaseContainer _dbContext = null;

        #endregion

        #region Properties

        public Dictionary<int, string> DatabasesItems
        {
            get
            {
                // Stays null until a company is chosen. Otherwise it reads the company's
                // non-deleted database links through a context disposed right after the query,
                // mapping database Id to catalog name, with a missing name shown as an empty
                // string.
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
                NotifyPropertyChanged(nameof(DatabasesItems));
            }
        }
        public Dictionary<int, string> DepartmentsItems
        {
            get
            {
                if( _departmentsItems == null && !((int?)DatabaseId).IsNullOrZero() )
                {
                    // A department query must run against the chosen ERP database, so a context is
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
        public Dictionary<int, string> CompaniesItems
        {
            get
            {
                if ( _companiesItems == null )
                {
                    using (CompanyModel model = new())
                    {
                        // Only companies linked to the logged-in user's non-deleted authentication
                        // entities are offered. Distinct collapses a company that is reached
                        // through several links.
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
                // Writing through the setters rather than the fields clears the dependent lists
                // and raises their change events, so bound lists refresh for the new company.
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
                // DatabaseId reads and writes the entity's own field, so the chosen database is
                // kept with the assignment. Changing it clears only the department list.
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
                // One authentication context is created on first use and reused by CompaniesItems
                // and InitializeViewModel.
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

        public EmployeeDepartmentEditViewModel(EmployeesDepartmentsInnerEditableListViewModel editableListViewModel, EmployeeDepartmentModel model) : base(editableListViewModel, model)
        {
            // The constructor calls InitializeViewModel, so the company is worked out as soon as
            // the view model is built.
            InitializeViewModel();
        }

        #endregion

        #region Methods

        [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1400:AccessModifierMustBeDeclared", Justification = "Reviewed. Suppression is OK here.")]
        public override void InitializeViewModel()
        {
            base.InitializeViewModel();

            // Takes the company from the first non-deleted link for the entity's database; for
            // example, database 12 linked to company 4 gives 4. With no link, FirstOrDefault gives
            // 0, which leaves DatabasesItems null. The field is set directly, so the lists are not
            // cleared and no change event fires during setup.
            _companyId =  DbContext.CompaniesDatabases.Where(x => x.DatabaseId == Model.Entity.DatabaseId && !x.isDeleted).Select(x => x.CompanyId).FirstOrDefault();


        }

        [SuppressMessage("StyleCop.CSharp.AccessModifierRules", "SA1204:StaticElementsMustAppearBeforeInstanceElements", Justification = "Reviewed. Suppression is OK here."), SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1400:AccessModifierMustBeDeclared", Justification = "Reviewed. Suppression is OK here."), SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "Reviewed. Suppression is OK here.")]
        public override async Task<bool> SaveAsync()
        {

            // Contains stops an entity that is already in the collection, such as the one being
            // edited, from being added again.
            if (!(SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity)))
            {
                SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);
            }
            // Bindings on the parent list re-read ModelsList after this notification. True is
            // returned in every case.
            SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(SourceInnerEditableListViewModel.ModelsList));

            return true;
        }

        [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1400:AccessModifierMustBeDeclared", Justification = "Reviewed. Suppression is OK here.")]
        public override void Delete()
        {
            // The entity is dropped from the parent collection first, in every case.
            SourceInnerEditableListViewModel.FatherCollection.Remove(Model.Entity);
            // A new entity was never stored, so removing it from the collection is enough. A
            // stored entity is also marked for removal in the list's context and is deleted when
            // that context saves.
            if (!Model.Entity.IsNew)
            {
                (SourceInnerEditableListViewModel as EmployeesDepartmentsInnerEditableListViewModel).DbContext.EmployeesDepartments.Remove(Model.Entity);
            }
            SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(SourceInnerEditableListViewModel.ModelsList));
        }
        #endregion

    }
}
