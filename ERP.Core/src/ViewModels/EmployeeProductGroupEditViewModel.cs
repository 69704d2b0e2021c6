/*
 * Edits one link between an employee and a product group through three cascading pick lists: the
 * companies the session user is linked to, then the databases attached to the chosen company, then
 * the product groups stored in that database. Each list is built from the database on first read
 * and cached. Setting CompanyId clears the database and product-group lists, and setting
 * DatabaseId clears the product-group list, so the next binding read rebuilds them for the new
 * choice. Save and Delete work only on the parent list's collection and its shared context;
 * neither writes to the database here.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Customers;
using ERP.Core.UserControls.EmployeesProductGroups;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using ERP.Database.DynaSearchs;

namespace ERP.Core.ViewModels
{
    public class EmployeeProductGroupEditViewModel : BaseEditViewModel<EmployeeProductGroupModel, EmployeeProductGroup>
    {
        private Dictionary<int, string> _companiesItems = null;
        private Dictionary<int, string> _databasesItems = null;
        private Dictionary<int, string> _productGroupsItems = null;
        /// <summary>
        /// Backing value for CompanyId. It is not stored on Model, so it is rebuilt in
        /// InitializeViewModel from the entity's database.
        /// </summary>
        private int _companyId;

        /// <summary>
        /// Authentication context used for the company queries. It is created on the first read of
        /// DbContext unless a caller assigns one.
        /// </summary>
        public AuthenticationDatabaseContainer _dbContext;

        public Dictionary<int, string> CompaniesItems
        {
            get
            {
                // The list is built once per view model and has no setter, so it is never reset
                // afterwards.
                if (_companiesItems == null)
                {
                    using CompanyModel cpnyModel = new();

                    // The value is nullable, so a missing session gives a null user id instead of
                    // throwing.
                    int? userId = SessionHandler.CurrentSession?.UserId;
                    var companiesAuthenticationEntities = DbContext.CompaniesAuthenticationEntities.Where(x => x.AuthenticationEntity.UserId == userId && !x.isDeleted);
                    // Distinct lets each company appear once even when the user has several links
                    // to it, which keeps ToDictionary from failing on a duplicate Id. ToList runs
                    // the query before the Id/Code projection is built in memory.
                    _companiesItems = companiesAuthenticationEntities.Select(x => x.Company).Distinct().ToList().Select(x => new { x.Id, x.Code }).ToDictionary(x => x.Id, x => x.Code);
                }
                return _companiesItems;
            }
        }

        public Dictionary<int, string> DatabasesItems
        {
            get
            {
                // The query runs only once a company has been chosen. Until then the cached value,
                // which may be null, is returned.
                if (_databasesItems == null && !((int?)CompanyId).IsNullOrZero())
                {

                    // This is a short-lived context of its own, disposed when the getter ends, and
                    // not the shared DbContext.
                    using var dbc = new AuthenticationDatabaseContainer();

                    // Databases are reached through company-database links that are not
                    // soft-deleted. A null catalog name becomes "" so the combo text is never
                    // null.
                    _databasesItems = dbc.CompaniesDatabases
                        .Where(x => !x.isDeleted && x.CompanyId == CompanyId)
                        .Include(nameof(CompanyDatabase.Database))
                        .Select(x => x.Database).ToList()
                        .Select(x => new { x.Id, x.CatalogName })
                        .ToDictionary(x => x.Id, x => x.CatalogName ?? "");
                }
                return _databasesItems;
            }
            // Assigning null is how the cascade resets the list. The notification makes the
            // binding read the getter again, which rebuilds the list for the current CompanyId.
            set
            {
                _databasesItems = value;
                NotifyPropertyChanged("DatabasesItems");
            }
        }

        public Dictionary<int, string> ProductGroupsItems
        {
            get
            {
                if (_productGroupsItems == null && !((int?)DatabaseId).IsNullOrZero())
                {

                    // Connects to the ERP database described by Model.Database, so product groups
                    // come from that database rather than from the authentication store.
                    using var dbc = new ErpDatabaseContainer(DatabaseContextManager.BuildConnectionString(Model.Database));

                    // Soft-deleted groups are left out, and a null description becomes "".
                    _productGroupsItems = dbc.ProductGroups.Where(x => !x.IsDeleted)
                        .ToList()
                        .Select(x => new { x.Id, x.Description })
                        .ToDictionary(x => x.Id, x => x.Description ?? "");
                }
                return _productGroupsItems;
            }

            set
            {
                _productGroupsItems = value;
                NotifyPropertyChanged("ProductGroupsItems");
            }
        }

        public int CompanyId
        {
            get { return _companyId; }
            // Both dependent lists are cleared before CompanyId is announced. For example, a
            // change from company 3 to company 5 makes the next DatabasesItems read query the
            // databases of company 5.
            set
            {
                _companyId = value;
                DatabasesItems = null;
                ProductGroupsItems = null;
                NotifyPropertyChanged("CompanyId");
            }
        }

        public int DatabaseId
        {
            // The value lives on Model, so the chosen database stays with the entity being edited.
            get { return Model.DatabaseId; }
            set
            {
                Model.DatabaseId = value;
                ProductGroupsItems = null;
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

        /// <summary>
        /// The constructor runs InitializeViewModel itself, so the starting company is known before
        /// any binding reads the lists.
        /// </summary>
        public EmployeeProductGroupEditViewModel(EmployeesProductGroupsInnerEditableListViewModel editableListViewModel, EmployeeProductGroupModel model) : base(editableListViewModel, model)
        {
            InitializeViewModel();
        }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();

            // Reverse lookup that finds the company of the first non-deleted link for the entity's
            // database, or 0 if there is none. Writing the field directly sends no notification
            // and does not clear the lists.
            _companyId = DbContext.CompaniesDatabases.Where(x => x.DatabaseId == Model.Entity.DatabaseId && !x.isDeleted).Select(x => x.CompanyId).FirstOrDefault();
        }

        public override async Task<bool> SaveAsync()
        {
            /***Comprobación de que el EmployeeProductGroup se encuentra en la colección, en caso de que el EmployeeProductGroup no se encuentre, 
             * se añade a la colección de EmployeeProductGroups del Employee en el momento***/
            if (!SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity))
                SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);

            // Raising ModelsList on the parent makes its bound list reflect the added or changed
            // link.
            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");

            // Always reports success, because nothing here can fail.
            return true;
        }

        public override void Delete()
        {
            /***Se elimina el EmployeeProductGroup de la colección***/
            SourceInnerEditableListViewModel.FatherCollection.Remove(Model.Entity);

            /***En caso de que el EmployeeProductGroup no sea nuevo su registro será eliminado también de la base de datos***/
            if (!Model.Entity.IsNew)
                (SourceInnerEditableListViewModel as EmployeesProductGroupsInnerEditableListViewModel).DbContext.EmployeesProductGroups.Remove(Model.Entity);

            // Raises ModelsList so the parent list drops the removed row.
            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
        }
    }
}
