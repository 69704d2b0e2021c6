/*
 * Backs a product search list: it limits the rows to what the signed-in user may see, opens the
 * right add editor for a new product, and opens the right edit window for a chosen row. Add picks
 * one of three editors from the product type, taken from the selected row or, with no selection,
 * from the product group set by BeforeAdd. OpenWindow sends finished goods to their bill of
 * materials and every other type to the product editor. InitializeViewModel adds its row filters
 * to DefaultWhereExpressions before calling the base, so they are in place when the base
 * initializes.
 */
using ERP.Core.Helpers;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Products;
using ERP.Core.UserControls.ProductsView;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.BomsViews;
using ERP.Database;
using ERP.Database.DynaSearchs;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;

namespace ERP.Core.ViewModels.ProductsView
{
    public class ProductsDynaSearchListViewModel : BaseDynaSearchListViewModel<ProductDynaSearchItem>
    {
        /// <summary>
        /// Backing field for FilterViewModel, created on first access.
        /// </summary>
        private ProductsDynaSearchFilterViewModel _filterViewModel;

        public override BaseDynaSearchFilterViewModel<ProductDynaSearchItem> FilterViewModel
        {
            get
            {
                // The filter gets BuildList as its callback, so a change in the filter can rebuild
                // this list.
                if (_filterViewModel == null)
                    _filterViewModel = new ProductsDynaSearchFilterViewModel(BuildList);

                return _filterViewModel;
            }
        }

        /// <summary>
        /// Passed on to the product edit window in OpenWindow; the id constructor sets it from its
        /// shouldLoadAdvancedFilters argument.
        /// </summary>
        public bool ShouldShowUpdateBomAfterSave { get; set; }

        public CancelEventHandler OnClose { get; set; }

        public Action CustomAddFunction { get; set; }

        /// <summary>
        /// Starts as a no-op so Add can call it without a null check; callers use it to prefill the
        /// new model before the editor type is chosen.
        /// </summary>
        public Action<ProductModel> BeforeAdd { get; set; } = (model) => { };

        public override void Add(object param)
        {
            // When set, CustomAddFunction replaces the whole add flow and no editor is opened
            // here.
            if (CustomAddFunction != null)
            {
                CustomAddFunction();

                return;
            }

            // The context is only queried in the branch with no selected row, to read the product
            // group's material.
            using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var clicheId = Domain.ComboBoxItems.ProductGroupProductTypes.Cliche;
                var cutterId = Domain.ComboBoxItems.ProductGroupProductTypes.Cutter;

                // With a selected row, the new product copies that row's group and category, and
                // the row's ProductTypeId picks the editor.
                if (SelectedModel != null)
                {
                    var _entityModel = new ProductModel(new Product())
                    {
                        ProductGroupId = SelectedModel.ProductGroupId,
                    };

                    _entityModel.Entity.ProductCategoryId = SelectedModel.ProductCategoryId;

                    // BeforeAdd runs after the copy, so it can override the group and category
                    // taken from the row.
                    BeforeAdd(_entityModel);

                    DynaWindow window;
                    // Cutters get the tool editor, cliches the stereo definition editor with the
                    // new model's printing mode, and any other type the editor with catalogs.
                    if (SelectedModel.ProductTypeId == cutterId)
                    {
                        window = new AddWindow(new ToolProductAdd(null, _entityModel), false);
                    }
                    else if (SelectedModel.ProductTypeId == clicheId)
                    {
                        window = new AddWindow(new StereoDefinitionProductAdd(null, _entityModel, _entityModel.StereoDefinitionModel.Entity.PrintingMode), false);
                    }
                    else
                    {
                        window = new AddWindow(new ProductWithCatalogsAdd(null, _entityModel), false);
                    }

                    window.WindowState = WindowState.Maximized;
                    window.SizeToContent = SizeToContent.Manual;

                    // After the dialog closes, AfterAdd receives the Id read from the new entity
                    // at that moment.
                    WindowsManager.OpenWindowDialog(window, Window, nameResourceKey: "Products.ProductAdd.Title.Label", onClosed: () =>
                    {
                        AfterAdd?.Invoke(_entityModel.Entity.Id);
                    });

                    return;
                }
                else
                {
                    var _entityModel = new ProductModel(new Product());

                    DynaWindow addWindow = null;

                    // With no selected row, the group set by BeforeAdd decides the editor; a null
                    // or zero group falls back to the editor with catalogs.
                    BeforeAdd(_entityModel);

                    if (!_entityModel.ProductGroupId.IsNullOrZero())
                    {
                        // The group is read without tracking, with its Material included, because
                        // only Material.ProductTypeId is used.
                        var productGroup = context.ProductGroups.Include("Material").Where(x => x.Id == _entityModel.ProductGroupId).AsNoTracking().FirstOrDefault();

                        if (productGroup.Material.ProductTypeId == cutterId)
                        {
                            addWindow = new AddWindow(new ToolProductAdd(null, _entityModel), false);
                        }
                        else if (productGroup.Material.ProductTypeId == clicheId)
                        {
                            addWindow = new AddWindow(new StereoDefinitionProductAdd(null, _entityModel, _entityModel.StereoDefinitionModel.Entity.PrintingMode), false);
                        }
                        else
                        {
                            addWindow = new AddWindow(new ProductWithCatalogsAdd(null, _entityModel), false);
                        }
                    }
                    else
                    {
                        addWindow = new AddWindow(new ProductWithCatalogsAdd(null, _entityModel), false);
                    }

                    addWindow.WindowState = WindowState.Maximized;
                    addWindow.SizeToContent = SizeToContent.Manual;

                    WindowsManager.OpenWindowDialog(addWindow, Window, nameResourceKey: "Products.ProductAdd.Title.Label", onClosed: () =>
                    {
                        AfterAdd?.Invoke(_entityModel.Entity.Id);
                    });
                }
            }
        }

        public override void OpenWindow(ProductDynaSearchItem searchItem)
        {
            // Falls back to the selected row; if neither is present, no window opens.
            searchItem = searchItem != null ? searchItem : SelectedModel;

            if (searchItem != null)
            {
                var clicheId = Domain.ComboBoxItems.ProductGroupProductTypes.Cliche;
                var cutterId = Domain.ComboBoxItems.ProductGroupProductTypes.Cutter;
                var corrugatedSheetId = Domain.ComboBoxItems.ProductGroupProductTypes.CorrugatedSheet;
                var finishedGoodId = Domain.ComboBoxItems.ProductGroupProductTypes.FinishedGood;
                var stockTreatmentId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupTreatments:Stock");

                // A finished good opens the first non-deleted bill of materials found for the
                // product; with none, nothing opens.
                if (searchItem.ProductTypeId == finishedGoodId)
                {
                    using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        var bom = context.Boms.Where(x => !x.IsDeleted && x.ProductId == searchItem.Id).FirstOrDefault();

                        if (bom != null)
                        {
                            BomsViewListViewModel.OpenEditWindow(bom.Id, bom.Type);
                        }
                    }
                }
                else
                {
                    // Other types open the product editor, which gets OnClose as its closing
                    // handler.
                    ProductsEditableListViewModel.OpenEditWindow(
                        searchItem.Id,
                        willCloseEvent: OnClose,
                        shouldShowUpdateBomAfterSave: ShouldShowUpdateBomAfterSave);
                }
            }
        }

        public override List<string> MenuItems
        {
            get
            {
                // A new list is built on each read.
                return new List<string>
                {
                    "ERP.Core.UserControls.Products.ProductsEditableList",
                    "ERP.Core.UserControls.ProductsView.ProductsViewList",
                };
            }
        }


        /// <summary>
        /// The base always receives true as its third argument, while shouldLoadAdvancedFilters
        /// only sets ShouldShowUpdateBomAfterSave.
        /// </summary>
        public ProductsDynaSearchListViewModel(int id, DynaWindow dynaWindow = null, bool shouldLoadAdvancedFilters = true) : base(id, dynaWindow, true)
        {
            ShouldShowUpdateBomAfterSave = shouldLoadAdvancedFilters;
        }

        public ProductsDynaSearchListViewModel(DynaWindow dynaWindow = null) : base(dynaWindow, true)
        {
        }

        public override DynaSearchListWindow GetSearchListWindow()
        {
            // Wraps a new ProductsDynaSearchList whose DataContext is this view model.
            var listWindow = new DynaSearchListWindow(new ProductsDynaSearchList
            {
                DataContext = this
            });

            return listWindow;
        }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            var Authentication = new AuthenticationEntityModel(SessionHandler.GetAuthenticationEntity());

            // A sales agent sees only products linked to customers where the agent is the first or
            // second agent.
            if (Authentication.PersonalInformationsEntity is SalesAgent agent)
            {
                var customers = new HashSet<int>(DbContext.Customers.Where(x => x.SalesAgentId == agent.Id || x.SalesAgent2Id == agent.Id).Select(x => x.Id));
                var stringCustomerIds = new List<string>();

                foreach (var customer in customers)
                {
                    // Each id is wrapped in commas, so customer 42 gives ",42,", which matches a
                    // CustomerIds value such as ",7,42," but not ",142,"; this needs CustomerIds
                    // stored with a comma on both sides of every id.
                    stringCustomerIds.Add("," + customer + ",");
                }

                // If the agent has no customers the list is empty, Any is false for every row, and
                // no product is shown.
                DefaultWhereExpressions.Add(entity => stringCustomerIds.Any(x => entity.CustomerIds.Contains(x)));
            }

            if (Authentication.PersonalInformationsEntity is Commercial commercial)
            {
                // A commercial is matched in any of the three commercial slots of a customer; the
                // same comma form is used below.
                var customers = new HashSet<int>(DbContext.Customers.Where(x => x.CommercialId == commercial.Id || x.Commercial2Id == commercial.Id || x.Commercial3Id == commercial.Id).Select(x => x.Id));
                var stringCustomerIds = new List<string>();

                foreach (var customer in customers)
                {
                    stringCustomerIds.Add("," + customer + ",");
                }

                DefaultWhereExpressions.Add(entity => stringCustomerIds.Any(x => entity.CustomerIds.Contains(x)));
            }

            var userProductGroups = Core.Helpers.AuthenticationHelper.GetUserProductGroups();

            if (userProductGroups.Any())
            {
                // Rows are limited to the user's product groups only when the user has some; an
                // empty set adds no filter.
                DefaultWhereExpressions.Add(item => userProductGroups.Contains(item.ProductGroupId));
            }

            // Runs last, so the base initializes with all the filters added above.
            base.InitializeViewModel(shouldLoadAdvancedFilters);
        }
    }
}
