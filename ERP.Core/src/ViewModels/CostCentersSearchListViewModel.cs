/*
 * Builds the paged, sortable search list of cost centers and the window that shows it.
 * InitializeViewModel must run first. It sets the filter view model, assembles the query's default
 * conditions and hands the query to a paginator. The conditions come from soft-delete state, the
 * current user's role and, for employees, their cost-center links in the selected catalog. Sort
 * and list building reuse that paginator and turn each CostCenter entity into a CostCenterModel
 * through ModelBuilder.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.CostCenters;
using ERP.Core.ViewModels.CostCenters;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Helpers;
using ERP.Domain.Properties;
using ERP.Core.Helpers;

namespace ERP.Core.ViewModels
{
    public class CostCentersSearchListViewModel : BaseSearchListViewModel<CostCenterModel, CostCenter>
    {
        #region Attributes and constructors

        #region IDisposable

        /// <summary>
        /// Records that Dispose has already run once for this instance.
        /// </summary>
        private bool disposedValue;

        #endregion

        public CostCentersSearchListViewModel(int id, DynaWindow dynaWindow = null)
            : base(id, dynaWindow)
        {
        }

        public CostCentersSearchListViewModel(DynaWindow dynaWindow = null)
            : base(dynaWindow)
        {
        }

        #endregion Attributes and constructors

        #region ViewModel implementation

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // The filter view model calls back into Filter(), so a change to the filter re-runs
            // the search.
            FilterViewModel = new CostCentersFilterViewModel(() => Filter());

            // Default conditions start by excluding soft-deleted cost centers; the role and
            // employee conditions below are added to the same list.
            var queryBuilder = new QueryBuilder<CostCenter>(DbContext.CostCenters);

            queryBuilder.DefaultWhereExpressions.Add(entity =>
                true && entity.IsDeleted == false);

            using (AuthenticationDatabaseContainer authenticationDbContext = new AuthenticationDatabaseContainer())
            {
                // The role restriction applies only when the role has at least one non-deleted
                // RoleCostCenters row, of any table; a user with no role gets no role-based
                // restriction.
                if (AuthenticationHelper.CurrentUser.Role != null
                    && AuthenticationHelper.CurrentUser.Role.RoleCostCenters.Any(x => !x.isDeleted))
                {
                    // RoleCostCenters rows point at records of several tables, so the CostCenter
                    // table's Id picks out the rows that name cost centers.
                    int tableId = DbContext.Tables.FirstOrDefault(x => x.EntityName == "CostCenter").Id;

                    List<int> costCentersId = AuthenticationHelper.CurrentUser.Role.RoleCostCenters
                        .Where(x => !x.isDeleted && x.TableId == tableId)
                        .Select(x => x.TableRecordId)
                        .ToList();

                    // Example: role rows for cost centers 3 and 8 give the list {3, 8}, and only
                    // those two show. If all of the role's non-deleted rows belong to other
                    // tables, the list is empty and no cost center matches.
                    queryBuilder.DefaultWhereExpressions.Add(x => costCentersId.Contains(x.Id));
                }

                AuthenticationEntityModel authenticationEntityModel = new AuthenticationEntityModel(SessionHandler.GetAuthenticationEntity(null));

                // Only an authentication entity whose personal information is an Employee gets the
                // employee-based restriction.
                if (authenticationEntityModel.PersonalInformationsEntity is Employee employee)
                {
                    string dbCatalog = DatabaseContextManager.ConnectionStringsManager.SelectedDatabase.CatalogName;

                    // Links are matched on the employee and on the catalog of the currently
                    // selected database, so links to other databases are ignored; the HashSet
                    // drops duplicate record ids.
                    HashSet<int> employeeIds = new HashSet<int>(authenticationDbContext.EmployeesCostCenters
                        .Include("Database")
                        .Where(x => x.EmployeeId == employee.Id && x.Database.CatalogName == dbCatalog)
                        .Select(x => x.TableRecordId));

                    // Unlike the role case, an employee with no links for this catalog gets no
                    // extra condition and sees every cost center the other conditions allow.
                    if (employeeIds.Any())
                    {
                        queryBuilder.DefaultWhereExpressions.Add(entity => employeeIds.Contains(entity.Id));
                    }
                }
            }

            // Five rows per page, with up to seven page numbers shown; Code is listed first among
            // the sortable fields and is the only one given an explicit direction.
            Paginator = new Paginator<CostCenter>(
                  queryBuilder
                , pageSize: 5
                , pagesDisplayLimit: 7
                , sorter: new Sorter<CostCenter>
                      (new List<SortableField<CostCenter>>
                  {
                      new SortableField<CostCenter>(entity => entity.Code, direction: 0),
                      new SortableField<CostCenter>(entity => entity.Description),
                      new SortableField<CostCenter>(entity => entity.Department),
                      new SortableField<CostCenter>(entity => entity.Plant)
                  }));
        }

        /// <summary>
        /// Construye un modelo (con perfil de listado) a partir de la entidad.
        /// </summary>
        /// <param name="entity"></param>
        /// <returns>Modelo.</returns>
        public override CostCenterModel ModelBuilder(
            CostCenter entity)
        {
            CostCenterModel model = new CostCenterModel(entity);
            return model;
        }

        public override SearchListWindow GetSearchListWindow()
        {
            CostCentersSearchList searchList = new CostCentersSearchList() { DataContext = this };
            SearchListWindow searchListWindow = new SearchListWindow(searchList);
            return searchListWindow;
        }

        /// <summary>
        /// base.Dispose runs on every call, before the disposedValue check that only stops this
        /// class's own step from repeating.
        /// </summary>
        protected override void Dispose(bool disposing)
        {

            base.Dispose(disposing);

            if (disposedValue)
            {
                return;
            }

            disposedValue = true;
        }

        /// <summary>
        /// Answers false whatever the model is.
        /// </summary>
        public override bool CanOpenWindow(CostCenterModel model)
        {
            return false;
        }

        /// <summary>
        /// Updates the sorter's field directions from the chosen field, then rebuilds the list
        /// through ModelBuilder in the new order.
        /// </summary>
        public override void Sort(SortableField<CostCenter> sortableField)
        {
            this.Paginator.Sorter.SetSortableFieldsDirection(sortableField);
            BuildListAsync(ModelBuilder);
        }

        #endregion ViewModel implementation
    }
}
