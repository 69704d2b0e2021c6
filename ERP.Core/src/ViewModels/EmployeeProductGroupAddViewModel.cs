/*
 * Backs a form that links an employee to a product group by offering three cascading lookup lists:
 * the companies reachable by the signed-in user, the databases of the chosen company, and the
 * non-deleted product groups inside the chosen database. Each list is loaded on first read and
 * cached in its field. Setting CompanyId clears the database and product-group caches, and setting
 * DatabaseId clears the product-group cache, so the next read queries again with the new
 * selection. Saving writes nothing to a database; it puts the model's entity into the parent list
 * view model's collection and tells that list to refresh.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    public class EmployeeProductGroupAddViewModel : BaseAddViewModel<EmployeeProductGroupModel, Database.Authentication.EmployeeProductGroup>
    {
        #region Fields

        /// <summary>
        /// Lookup caches keyed by entity Id; null means the list has not been loaded yet or was
        /// cleared by a selection change.
        /// </summary>
        private Dictionary<int, string> _databasesItems;
        private Dictionary<int, string> _productGroupsItems;
        private Dictionary<int, string> _companiesItems;

        private int _companyId;

        /// <summary>
        /// Authentication context used by CompaniesItems; DbContext creates it on demand and keeps
        /// it for the life of the view model, unlike the short-lived contexts opened in the other
        /// getters.
        /// </summary>
        public AuthenticationDatabaseContainer _dbContext;

        #endregion

        #region Properties

        public Dictionary<int, string> DatabasesItems
        {
            get
            {
                // Stays null while no company is chosen (CompanyId 0), so the database list is
                // empty until a company is selected.
                if (_databasesItems is null && !MathExtensions.IsNullOrZero(CompanyId))
                {
                    using (var dbContext = new AuthenticationDatabaseContainer())
                    {
                        // ToList runs the query with Database included before the in-memory
                        // projection. A null CatalogName becomes an empty label, and two
                        // non-deleted rows naming the same database for one company would make
                        // ToDictionary throw.
                        _databasesItems = dbContext.CompaniesDatabases.Where(x => !x.isDeleted && x.CompanyId == CompanyId).Include("Database").ToList()
                            .Select(x => x.Database)
                            .Select(x => new { x.Id, Description = x.CatalogName ?? "" })
                            .ToDictionary(x => x.Id, x => x.Description);
                    }
                }

                return _databasesItems;
            }
            set
            {
                _databasesItems = value;

                NotifyPropertyChanged();
            }
        }

        public Dictionary<int, string> ProductGroupsItems
        {
            get
            {
                // Product groups are read from the selected ERP database, not the authentication
                // store, so a fresh context is opened on a connection string built from the
                // model's Database.
                if (_productGroupsItems is null && !MathExtensions.IsNullOrZero(DatabaseId))
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.BuildConnectionString(Model.Database, null)))
                    {
                        _productGroupsItems = dbContext.ProductGroups.Where(x => !x.IsDeleted).ToList()
                            .Select(x => new { x.Id, Description = x.Description ?? "" })
                            .ToDictionary(x => x.Id, x => x.Description);
                    }
                }

                return _productGroupsItems;
            }
            set
            {
                _productGroupsItems = value;

                NotifyPropertyChanged();
            }
        }

        public Dictionary<int, string> CompaniesItems
        {
            get
            {
                if (_companiesItems is null)
                {
                    using (var statusModel = new CompanyModel())
                    {
                        var userId = SessionHandler.CurrentSession?.UserId;

                        // Only companies linked to the session user's non-deleted authentication
                        // entities are listed. Distinct collapses a company reached through
                        // several links, so ToDictionary sees each Id once.
                        var companiesAuthenticationEntities = DbContext.CompaniesAuthenticationEntities
                            .Where(x => x.AuthenticationEntity.UserId == userId && !x.isDeleted)
                            .Select(x => x.Company).Distinct().ToList()
                            .Select(x => new { x.Id, Description = x.Code })
                            .ToDictionary(x => x.Id, x => x.Description);

                        _companiesItems = companiesAuthenticationEntities;
                    }
                }

                return _companiesItems;
            }
        }

        public int CompanyId
        {
            get => _companyId;
            set
            {
                _companyId = value;

                // Clearing both dependent lists through their setters also raises their
                // notifications, so the next read reloads them for the new company.
                DatabasesItems = null;
                ProductGroupsItems = null;

                NotifyPropertyChanged();
            }
        }

        public int DatabaseId
        {
            get => Model.DatabaseId;
            set
            {
                Model.DatabaseId = value;

                // A different database means different product groups, so only that cache is
                // cleared; the company and database lists stay as they are.
                ProductGroupsItems = null;

                NotifyPropertyChanged();
            }
        }

        public AuthenticationDatabaseContainer DbContext
        {
            get
            {
                if (_dbContext is null)
                {
                    _dbContext = new AuthenticationDatabaseContainer();
                }

                return _dbContext;
            }
            set => _dbContext = value;
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="EmployeeProductGroupAddViewModel"/> class.
        /// </summary>
        /// <param name="editableListViewModel">The editable list view model.</param>
        /// <param name="entityModel">The entity model.</param>
        public EmployeeProductGroupAddViewModel(EmployeesProductGroupsInnerEditableListViewModel editableListViewModel, EmployeeProductGroupModel entityModel)
            : base(editableListViewModel, entityModel)
        {
        }

        #endregion

        #region Methods

        public override async Task CancelAsync()
        {
        }

        public override async Task<bool> SaveAsync()
        {
            // The Contains check keeps a repeated save of the same entity from adding it twice to
            // the parent collection.
            if (!SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity))
            {
                SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);
            }

            // The parent list displays ModelsList, so it is told to refresh after its collection
            // changes; the method always reports success.
            SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(SourceInnerEditableListViewModel.ModelsList));

            return true;
        }

        #endregion
    }
}
