/*
 * Backs an editable view of a sales agent's commission adjustments. These adjustments form a tree,
 * since each adjustment may point to a father adjustment. The base list is built from the supplied
 * collection using a predicate that keeps only undeleted adjustments with no father.
 * FilteredModelList narrows those roots by optional customer, product category and product ids.
 * The add, edit and child-add actions open modal dialogs whose callbacks reset FilteredModelList,
 * so the next read recomputes it. Export flattens the tree depth-first, tags each model with its
 * depth, and hands the flat list to an export window.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.SalesAgentCommissionAdjustments;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using ERP.Core.ViewModels.CustomersView;
using ERP.Core.ViewModels.ProductCategories;
using ERP.Core.ViewModels.ProductsView;
using System.Windows.Input;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.SalesAgentCommissionAdjustments;

namespace ERP.Core.ViewModels
{
    public class
    SalesAgentCommissionAdjustmentsInnerEditableListViewModel : BaseInnerEditableListViewModel<SalesAgentCommissionAdjustmentModel,
        SalesAgentCommissionAdjustment>
    {
        #region Commands

        /// <summary>
        /// The commands and search view models below are each created on first read and then cached
        /// in their field, so every later read returns the same instance.
        /// </summary>
        private DelegateCommand _addCommand;
        public DelegateCommand AddCommand
        {
            get
            {
                if (_addCommand == null)
                {
                    // The parameter is cast with as, so any value that is not an adjustment
                    // arrives as null, and AddChild then creates a root adjustment instead of a
                    // child.
                    _addCommand = new DelegateCommand(param => AddChild(param as SalesAgentCommissionAdjustment));
                }

                return _addCommand;
            }
        }

        private DelegateCommand _exportCommand;
        public DelegateCommand ExportCommand
        {
            get
            {
                if (_exportCommand == null)
                {
                    // Export is wired together with CanExport, which reports whether ModelsList
                    // has any entry.
                    _exportCommand = new DelegateCommand(param => Export(), param => CanExport());
                }

                return _exportCommand;
            }
        }

        private DelegateCommand _editCommand;
        public DelegateCommand EditCommand
        {
            get
            {
                if (_editCommand == null)
                {
                    // Unlike Edit, which takes a model, this passes a raw entity, which EditChild
                    // wraps in a fresh model.
                    _editCommand = new DelegateCommand(param => EditChild(param as SalesAgentCommissionAdjustment));
                }

                return _editCommand;
            }
        }

        private CustomersDynaSearchListViewModel _customersSearchListViewModel;
        public CustomersDynaSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (_customersSearchListViewModel == null)
                {
                    // Each of the three search lists is built against this view model's Window,
                    // with CanAddPermission set to false.
                    _customersSearchListViewModel = new CustomersDynaSearchListViewModel(Window);
                    _customersSearchListViewModel.CanAddPermission = false;
                }

                return _customersSearchListViewModel;
            }
        }

        private ProductsDynaSearchListViewModel _productsDynaSearchListViewModel;
        public ProductsDynaSearchListViewModel ProductsDynaSearchListViewModel
        {
            get
            {
                if (_productsDynaSearchListViewModel == null)
                {
                    _productsDynaSearchListViewModel = new ProductsDynaSearchListViewModel(Window);

                    // These expressions refer to this view model's CustomerId and
                    // ProductCategoryId properties. The current values are therefore read whenever
                    // the filter is evaluated rather than captured once here, and a null id
                    // switches its condition off. The customer test checks whether the product's
                    // CustomerIds text contains the id written as text.
                    _productsDynaSearchListViewModel.DefaultWhereExpressions.Add(x => CustomerId == null || x.CustomerIds == null || x.CustomerIds.Contains(CustomerId.ToString()));
                    _productsDynaSearchListViewModel.DefaultWhereExpressions
                        .Add(x => ProductCategoryId == null || x.ProductCategoryId == ProductCategoryId);

                    _productsDynaSearchListViewModel.CanAddPermission = false;
                }
                return _productsDynaSearchListViewModel;
            }
            // Assigning null drops the cached instance, so the next read builds a new one and adds
            // the default filters again.
            set
            {
                _productsDynaSearchListViewModel = value;
            }
        }

        private ProductCategoriesDynaSearchListViewModel _productCategoriesDynaSearchListViewModel;
        public ProductCategoriesDynaSearchListViewModel ProductCategoriesDynaSearchListViewModel
        {
            get
            {
                if (_productCategoriesDynaSearchListViewModel == null)
                {
                    _productCategoriesDynaSearchListViewModel = new ProductCategoriesDynaSearchListViewModel(Window);
                    _productCategoriesDynaSearchListViewModel.CanAddPermission = false;
                }
                return _productCategoriesDynaSearchListViewModel;
            }
            set
            {
                _productCategoriesDynaSearchListViewModel = value;
            }
        }

        #endregion

        public SalesAgentCommissionAdjustment _treeViewSelectedItem;
        public SalesAgentCommissionAdjustment TreeViewSelectedItem
        {
            get
            {
                return _treeViewSelectedItem;
            }
            set
            {
                _treeViewSelectedItem = value;
                NotifyPropertyChanged("TreeViewSelectedItem");
            }
        }

        private SalesAgent _salesAgent;
        public SalesAgent SalesAgent
        {
            get
            {
                return _salesAgent;
            }
            set
            {
                _salesAgent = value;
                NotifyPropertyChanged("SalesAgent");
            }
        }

        /// <summary>
        /// Each of the three filter setters clears FilteredModelList before raising its own change
        /// notification. The FilteredModelList setter raises its own notification, so bound views
        /// re-read the list and the getter rebuilds it under the new value.
        /// </summary>
        private int? _customerId;
        public int? CustomerId
        {
            get
            {
                return _customerId;
            }
            set
            {
                _customerId = value;
                FilteredModelList = null;
                NotifyPropertyChanged("CustomerId");
            }
        }

        private int? _productCategoryId;
        public int? ProductCategoryId
        {
            get
            {
                return _productCategoryId;
            }
            set
            {
                _productCategoryId = value;
                FilteredModelList = null;
                NotifyPropertyChanged("ProductCategoryId");
            }
        }

        private int? _productId;
        public int? ProductId
        {
            get
            {
                return _productId;
            }
            set
            {
                _productId = value;
                FilteredModelList = null;
                NotifyPropertyChanged("ProductId");
            }
        }

        private ObservableCollection<SalesAgentCommissionAdjustmentModel> _filteredModelList;
        public ObservableCollection<SalesAgentCommissionAdjustmentModel> FilteredModelList
        {
            get
            {
                // A null field means stale, so the list is rebuilt only on the first read after a
                // filter change or a dialog callback.
                if (_filteredModelList == null)
                {
                    Mouse.OverrideCursor = Cursors.Wait;

                    // A null filter id lets every item through. Otherwise an item passes when its
                    // own id matches or when any direct child's id does, and deeper levels are not
                    // checked. For example, with CustomerId 5, a root whose CustomerId is null but
                    // which has a child with CustomerId 5 is kept, while a root whose only match
                    // is a grandchild is dropped.
                    var filteredModelList = ModelsList
                        .Where(x => !x.Entity.IsDeleted)

                        .Where(x => CustomerId == null || x.Entity.CustomerId == CustomerId ||
                                    x.Entity.ChildrenSalesAgentCommissionAdjustments.Any(y =>
                                        y.CustomerId == CustomerId))
                        .Where(x => ProductCategoryId == null || x.Entity.ProductCategoryId == ProductCategoryId ||
                                    x.Entity.ChildrenSalesAgentCommissionAdjustments.Any(y =>
                                        y.ProductCategoryId == ProductCategoryId))
                        .Where(x => ProductId == null || x.Entity.ProductId == ProductId ||
                                    x.Entity.ChildrenSalesAgentCommissionAdjustments.Any(y =>
                                        y.ProductId == ProductId))

                        .ToList();

                    _filteredModelList = new ObservableCollection<SalesAgentCommissionAdjustmentModel>(filteredModelList);
                    Mouse.OverrideCursor = Cursors.Arrow;
                }

                return _filteredModelList;
            }
            set
            {
                _filteredModelList = value;
                NotifyPropertyChanged("FilteredModelList");
            }
        }
        /// <summary>
        /// The base receives a predicate that keeps adjustments that have no father and are not
        /// deleted. salesAgent defaults to null, and AddChild needs it to be set.
        /// </summary>
        public SalesAgentCommissionAdjustmentsInnerEditableListViewModel(ObservableCollection<SalesAgentCommissionAdjustment> fatherCollection, ErpDatabaseContainer dbContext, SalesAgent salesAgent = null) : base(fatherCollection, dbContext, x => x.FatherSalesAgentCommissionAdjustmentId == null && !x.IsDeleted)
        {
            SalesAgent = salesAgent;
        }

        protected override void OnCurrentCulturePropertyChangedEventHandler(object target,
            System.ComponentModel.PropertyChangedEventArgs args)
        {
        }

        public override SalesAgentCommissionAdjustmentModel ModelBuilder(SalesAgentCommissionAdjustment entity = null)
        {
            SalesAgentCommissionAdjustmentModel salesAgentCommissionAdjustmentModel = new SalesAgentCommissionAdjustmentModel(entity);
            return salesAgentCommissionAdjustmentModel;
        }

        public override void Add(object param)
        {
            // This creates a root adjustment but, unlike AddChild, leaves SalesAgentId unset on
            // the new entity.
            var entity = new SalesAgentCommissionAdjustment();
            entity.FatherSalesAgentCommissionAdjustment = null;

            // The callback handed to the dialog clears FilteredModelList, so when the dialog
            // invokes it the filtered view is recomputed.
            WindowsManager.OpenWindowDialog(new AddWindow(new SalesAgentCommissionAdjustmentAdd(this,
                new SalesAgentCommissionAdjustmentModel(entity), () =>
                {
                    FilteredModelList = null;
                })), Window, "SalesAgentCommissionAdjustments.SalesAgentCommissionAdjustmentAdd.Title.Label");
        }

        public void AddChild(SalesAgentCommissionAdjustment entity)
        {
            var addSalesAgentCommissionAdjustmentModel = new SalesAgentCommissionAdjustmentModel(new SalesAgentCommissionAdjustment());
            // SalesAgent must already be set, because if it is null, reading Id throws before any
            // dialog opens.
            addSalesAgentCommissionAdjustmentModel.Entity.SalesAgentId = SalesAgent.Id;

            if (entity != null)
            {
                // Both the father reference and its id are assigned, which keeps the two in
                // agreement on the new entity; the else branch clears both for a root.
                addSalesAgentCommissionAdjustmentModel.Entity.FatherSalesAgentCommissionAdjustment = entity;
                addSalesAgentCommissionAdjustmentModel.Entity.FatherSalesAgentCommissionAdjustmentId = entity.Id;
            }
            else
            {
                addSalesAgentCommissionAdjustmentModel.Entity.FatherSalesAgentCommissionAdjustmentId = null;
                addSalesAgentCommissionAdjustmentModel.Entity.FatherSalesAgentCommissionAdjustment = null;
            }

            WindowsManager.OpenWindowDialog(new AddWindow(new SalesAgentCommissionAdjustmentAdd(this,
                addSalesAgentCommissionAdjustmentModel, () =>
                {
                    FilteredModelList = null;
                })), Window, "SalesAgentCommissionAdjustments.SalesAgentCommissionAdjustmentAdd.Title.Label");
        }

        public override void Edit(SalesAgentCommissionAdjustmentModel model)
        {
            WindowsManager.OpenWindowDialog(new EditWindow(new SalesAgentCommissionAdjustmentEdit(this, model, () =>
            {
                FilteredModelList = null;
            })), Window, "SalesAgentCommissionAdjustments.SalesAgentCommissionAdjustmentEdit.Title.Label");
        }

        public void EditChild(SalesAgentCommissionAdjustment entity)
        {
            // The entity is edited through a new model wrapper rather than one taken from
            // ModelsList.
            var editSalesAgentCommissionAdjustmentModel = new SalesAgentCommissionAdjustmentModel(entity);

            WindowsManager.OpenWindowDialog(new EditWindow(new SalesAgentCommissionAdjustmentEdit(this, editSalesAgentCommissionAdjustmentModel, () =>
            {
                FilteredModelList = null;
            })), Window, "SalesAgentCommissionAdjustments.SalesAgentCommissionAdjustmentEdit.Title.Label");
        }

        public override void Delete(SalesAgentCommissionAdjustmentModel model)
        {

        }

        public bool CanExport()
        {
            // Returns true for one or more entries and false when ModelsList is empty.
            if (ModelsList.Count() >= 1)
            {
                return true;
            }

            return false;
        }

        public void Export()
        {
            // level starts at 0, so the roots come out at depth 1.
            int level = 0;
            var plainSalesAgentCommissionAdjustmentModels = _getPlainSalesAgentCommissionAdjustmentModels(ref level, ModelsList.ToList());

            DynaExportViewModel<SalesAgentCommissionAdjustmentModel, SalesAgentCommissionAdjustment>
                dynaExportViewModel = new SalesAgentCommissionAdjustmentsExportViewModel(
                    plainSalesAgentCommissionAdjustmentModels);

            DynaExportWindow dynaExportWindow = new DynaExportWindow(dynaExportViewModel);

            WindowsManager.OpenWindowDialog(dynaExportWindow, Window, "EXPORT EXCEL");
        }

        /// <summary>
        /// Returns a pre-order flattening, in which each model is followed by all of its
        /// descendants before its next sibling. level rises by one on entry and falls by one on
        /// exit, so it has the same value after each call as before it. For example, roots A and E,
        /// where A has children B and C and B has child D, yield A(1), B(2), D(3), C(2), E(1). An
        /// empty list returns an empty list, which ends the recursion at leaves.
        /// </summary>
        private List<SalesAgentCommissionAdjustmentModel>
            _getPlainSalesAgentCommissionAdjustmentModels(ref int level,
                List<SalesAgentCommissionAdjustmentModel> fatherSalesAgentCommissionAdjustmentModels)
        {
            var plainSalesAgentCommissionAdjustmentModels = new List<SalesAgentCommissionAdjustmentModel>();

            level = level + 1;
            foreach (var fatherSalesAgentCommissionAdjustmentModel in fatherSalesAgentCommissionAdjustmentModels)
            {
                // Level is written onto the model objects themselves, so the depth stays on them
                // after the export.
                fatherSalesAgentCommissionAdjustmentModel.Level = level;
                plainSalesAgentCommissionAdjustmentModels.Add(fatherSalesAgentCommissionAdjustmentModel);

                var childSalesAgentCommissionAdjustmentModels = _getPlainSalesAgentCommissionAdjustmentModels(
                    ref level, fatherSalesAgentCommissionAdjustmentModel.ChildrenSalesAgentCommissionAdjustmentModels
                        .ToList());
                plainSalesAgentCommissionAdjustmentModels.AddRange(childSalesAgentCommissionAdjustmentModels);
            }
            level = level - 1;

            return plainSalesAgentCommissionAdjustmentModels;
        }
    }
}
