/*
 * Lists cost centers in a dynamic search window and limits the rows to those the current user may
 * see. InitializeViewModel adds the limits to DefaultWhereExpressions and then calls the base
 * initialization. Adding records and opening record windows are both turned off. The filter view
 * model is created on demand with BuildList as its callback.
 */
using System.Linq;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.CostCenters;
using ERP.Core.ViewModels.Base;
using ERP.Database.Authentication;
using ERP.Database.DynaSearchs;
using System;
using System.Collections.Generic;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Helpers;
using ERP.Core.Helpers;

namespace ERP.Core.ViewModels.CostCenters
{
    public class CostCentersDynaSearchListViewModel : BaseDynaSearchListViewModel<CostCenterDynaSearchItem>
    {
        private CostCentersDynaSearchFilterViewModel _filterViewModel;

        public override BaseDynaSearchFilterViewModel<CostCenterDynaSearchItem> FilterViewModel
        {
            get
            {
                return _filterViewModel ??
                       (_filterViewModel = new CostCentersDynaSearchFilterViewModel(BuildList));
            }
        }

        /// <summary>
        /// Adding is refused here, and the Add override below is empty as well.
        /// </summary>
        public override bool CanAdd(object param)
        {
            return false;
        }

        public override bool CanOpenWindow(CostCenterDynaSearchItem searchItem)
        {
            return false;
        }

        #region Builders

        public CostCentersDynaSearchListViewModel(int id, DynaWindow dynaWindow = null) : base(id, dynaWindow)
        {
        }

        public CostCentersDynaSearchListViewModel(DynaWindow dynaWindow = null) : base(dynaWindow)
        {
        }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // Permisions 
            using(AuthenticationDatabaseContainer authenticationDbContext = new AuthenticationDatabaseContainer())
            {
                // Finds the Tables row for the CostCenter entity. Its Id, together with the
                // selected database's catalog name, picks out cost-center grants in the role and
                // employee permission data.
                int CostCenterTableId = DbContext.Tables.FirstOrDefault(x => x.EntityName.Equals("CostCenter")).Id;
                string datbaseCatalogName = DatabaseContextManager.ConnectionStringsManager.SelectedDatabase.CatalogName;

                // Role permissions
                if (AuthenticationHelper.CurrentUser.Role != null)
                {
                    // Only a role with at least one non-deleted cost-center grant for this
                    // database narrows the list. A role without one adds no expression.
                    if (AuthenticationHelper.CurrentUser.Role.RoleCostCenters.Any(x => x.isDeleted == false && x.TableId == CostCenterTableId && x.Database.CatalogName == datbaseCatalogName))
                    {
                        List<int> costCentersId = AuthenticationHelper.CurrentUser.Role.RoleCostCenters.Where(x => x.isDeleted == false && x.TableId == CostCenterTableId && x.Database.CatalogName == datbaseCatalogName).Select(x => x.TableRecordId).ToList();
                        // The id list is captured by the expression. For example, grants for ids 3
                        // and 7 limit the search to those two cost centers.
                        DefaultWhereExpressions.Add(x => costCentersId.Contains(x.Id));
                    }
                }
                
                var authenticationEntityModel = new AuthenticationEntityModel(SessionHandler.GetAuthenticationEntity());
                // Employee assignments are read from the authentication database and add their own
                // expression, separate from any role restriction.
                if (authenticationEntityModel.PersonalInformationsEntity is Employee employee)
                {
                    HashSet<int> employeeIds = new HashSet<int>(
                        authenticationDbContext.EmployeesCostCenters
                            .Include("Database")
                            .Where(x => x.EmployeeId == employee.Id && x.TableId == CostCenterTableId && x.Database.CatalogName == datbaseCatalogName)
                            .Select(x => x.TableRecordId));

                    // With no assignments no expression is added, so only the role restriction, if
                    // any, applies.
                    if (employeeIds.Any())
                    {
                        DefaultWhereExpressions.Add(entity => employeeIds.Contains(entity.Id));
                    }
                }
                
            }
            // Called last, so the base initialization already sees the expressions added above.
            base.InitializeViewModel(shouldLoadAdvancedFilters);
        }

        public override DynaSearchListWindow GetSearchListWindow()
        {
            return new DynaSearchListWindow(new CostCentersDynaSearchList { DataContext = this });
        }

        #endregion

        #region CrudActions

        public override void Add(object param)
        {
            //Not Allowed
        }

        #endregion
    }
}
