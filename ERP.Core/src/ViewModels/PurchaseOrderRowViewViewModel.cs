/*
 * Backs the view of one purchase order row. It exposes lookup lists for orders, products,
 * certifications, product groups, categories and measure units, each created on first read and
 * without pagination, plus a product search list seeded with the row's current product id.
 * Choosing a product in the search list leads the property-changed handler to copy that product's
 * ids, descriptions, dimensions and measure units onto the row entity. Those two measure unit ids
 * then decide what InvoiceMeasureUnits holds. All these members read or write the entity at
 * Model.Entity.
 */
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.Products;
using ERP.Database;
using ERP.Domain;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace ERP.Core.ViewModels
{
    public class PurchaseOrderRowViewViewModel : BaseViewViewModel<PurchaseOrderRowModel, PurchaseOrderRow>
    {
        #region Commands

        // Set Relations Filter Command
        private DelegateCommand _setProductsFilterCommand;
        /// <summary>
        /// Created on first read and reused afterwards, so every binding gets the same command
        /// instance. CanSetProductsFilter always returns true, so the command is always enabled.
        /// </summary>
        public DelegateCommand SetProductsFilterCommand
        {
            get
            {
                if (_setProductsFilterCommand == null)
                {
                    _setProductsFilterCommand = new DelegateCommand(param =>
                    {
                        this.SetProductsFilter(param);
                    }, (param) => this.CanSetProductsFilter(param));
                }
                return _setProductsFilterCommand;
            }
        }

        #endregion

        #region Fields

        /// <summary>
        /// Backing field for ProductsSearchListViewModel. It stays null until the first read or
        /// until a value is assigned through the public setter.
        /// </summary>
        private ProductsSearchListViewModel _productSearchListViewModel;

        // Lists
        private OrdersEditableListViewModel _ordersEditableListViewModel;
        private CertificationsEditableListViewModel _certificationsEditableListViewModel;
        private ProductGroupsEditableListViewModel _productGroupsEditableListViewModel;
        public ProductCategoriesEditableListViewModel _productCategoriesEditableListViewModel;
        public ProductsEditableListViewModel _productsEditableListViewModel;
        public MeasureUnitsEditableListViewModel _measureUnitsEditableListViewModel;

        // Invoice Measure Units
        public ObservableCollection<MeasureUnit> _invoiceMeasureUnits;

        #endregion

        #region Properties

        //////////////////////////////
        //////Search Properties///////
        //////////////////////////////

        // Products Search
        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            // Built on first read with the row's ProductId as it is at that moment, so a later
            // product change does not reseed an existing instance. Assigning through the setter
            // replaces it without raising any change notification.
            get
            {
                if (_productSearchListViewModel == null)
                {
                    _productSearchListViewModel = new ProductsSearchListViewModel(Model.Entity.ProductId, dynaWindow: this.Window);
                }
                return _productSearchListViewModel;
            }
            set
            {
                _productSearchListViewModel = value;
            }
        }

        //////////////////////////////
        ////////Configs///////////////
        //////////////////////////////

        // OrdersEditableListViewModel
        public OrdersEditableListViewModel OrdersEditableListViewModel
        {
            // Like the other editable lists below, this one is created on first read with
            // pagination switched off, so it holds its whole result set. It is then kept for the
            // lifetime of this view model.
            get
            {
                if (_ordersEditableListViewModel == null)
                {
                    _ordersEditableListViewModel = new OrdersEditableListViewModel(shouldPaginate: false);
                }
                return _ordersEditableListViewModel;
            }
        }

        // ProductsEditableListViewModel
        public ProductsEditableListViewModel ProductsEditableListViewModel
        {
            get
            {
                if (_productsEditableListViewModel == null)
                {
                    _productsEditableListViewModel = new ProductsEditableListViewModel(shouldPaginate: false);
                }
                return _productsEditableListViewModel;
            }
        }

        // CertificationsEditableListViewModel
        public CertificationsEditableListViewModel CertificationsEditableListViewModel
        {
            get
            {
                if (_certificationsEditableListViewModel == null)
                {
                    _certificationsEditableListViewModel = new CertificationsEditableListViewModel(shouldPaginate: false);
                }
                return _certificationsEditableListViewModel;
            }
        }

        // ProductGroupsEditableListViewModel
        public ProductGroupsEditableListViewModel ProductGroupsEditableListViewModel
        {
            get
            {
                if (_productGroupsEditableListViewModel == null)
                {
                    _productGroupsEditableListViewModel = new ProductGroupsEditableListViewModel(shouldPaginate: false);
                }
                return _productGroupsEditableListViewModel;
            }
        }

        // ProductCategoriesEditableListViewModel
        public ProductCategoriesEditableListViewModel ProductCategoriesEditableListViewModel
        {
            get
            {
                if (_productCategoriesEditableListViewModel == null)
                {
                    _productCategoriesEditableListViewModel = new ProductCategoriesEditableListViewModel(shouldPaginate: false);
                }
                return _productCategoriesEditableListViewModel;
            }
        }



        // MeasureUnitsEditableListViewModel
        public MeasureUnitsEditableListViewModel MeasureUnitsEditableListViewModel
        {
            get
            {
                if (_measureUnitsEditableListViewModel == null)
                {
                    _measureUnitsEditableListViewModel = new MeasureUnitsEditableListViewModel(shouldPaginate: false);
                }
                return _measureUnitsEditableListViewModel;
            }
        }

        // Invoice Measure Units
        public ObservableCollection<MeasureUnit> InvoiceMeasureUnits
        {
            // The same ObservableCollection instance is rebuilt in place on every read, so
            // bindings stay attached while its contents follow MainMeasureUnitId and
            // AlternativeMeasureUnitId. An id of 0 is skipped. Each non-zero id costs one database
            // query, and First throws if no measure unit has that id.
            get
            {
                _invoiceMeasureUnits = _invoiceMeasureUnits ?? new ObservableCollection<MeasureUnit>();

                // Main
                if (Model.Entity.MainMeasureUnitId != 0)
                {
                    var mainMeasureUnit = App.DatabaseContext.MeasureUnits.Where(x => x.Id == Model.Entity.MainMeasureUnitId).First();
                    // Contains applies the collection's equality check for MeasureUnit, so a unit
                    // already in the list is not added again.
                    if (!_invoiceMeasureUnits.Contains(mainMeasureUnit))
                    {
                        _invoiceMeasureUnits.Add(mainMeasureUnit);
                    }
                }

                // Alternative
                if (Model.Entity.AlternativeMeasureUnitId != 0)
                {
                    var alternativeMeasureUnit = App.DatabaseContext.MeasureUnits.Where(x => x.Id == Model.Entity.AlternativeMeasureUnitId).First();
                    if (!_invoiceMeasureUnits.Contains(alternativeMeasureUnit))
                    {
                        _invoiceMeasureUnits.Add(alternativeMeasureUnit);
                    }
                }

                // Drops units left over from an earlier product. After RemoveAt the next item
                // slides into index i, so i is stepped back to check that slot again. Example:
                // with main id 3, alternative id 5 and a cached list holding unit 7, units 3 and 5
                // are appended, giving 7, 3, 5. Unit 7 is removed at i=0, i returns to 0, and
                // units 3 and 5 are kept.
                for (int i = 0; i < _invoiceMeasureUnits.Count(); i++)
                {
                    if (_invoiceMeasureUnits[i].Id != Model.Entity.MainMeasureUnitId && _invoiceMeasureUnits[i].Id != Model.Entity.AlternativeMeasureUnitId)
                    {
                        _invoiceMeasureUnits.RemoveAt(i);
                        i--;
                    }
                }

                // When the main and alternative ids name the same unit but two entries were added,
                // their hash codes match and the second entry is removed, so the unit is offered
                // only once.
                if (_invoiceMeasureUnits.Count == 2)
                {
                    if (_invoiceMeasureUnits[0].GetHashCode() == _invoiceMeasureUnits[1].GetHashCode())
                    {
                        _invoiceMeasureUnits.RemoveAt(1);
                    }
                }

                return _invoiceMeasureUnits;
            }
        }

        #endregion

        #region Constructor

        // Main Constructor
        public PurchaseOrderRowViewViewModel(IEditableListViewModel<PurchaseOrderRowModel, PurchaseOrderRow> editableListViewModel,
            PurchaseOrderRowModel model) : base(editableListViewModel, model)
        {
            // This constructor sets SourceEditableListViewModel, while the view-list constructor
            // below sets SourceViewListViewModel instead.
            this.SourceEditableListViewModel = editableListViewModel;
        }

        // View List Constructor
        public PurchaseOrderRowViewViewModel(IViewListViewModel<PurchaseOrderRowModel, PurchaseOrderRow> viewListViewModel,
            PurchaseOrderRowModel model) : base(viewListViewModel, model)
        {
            this.SourceViewListViewModel = viewListViewModel;
        }

        // Load Product
        private void OnSelectedModelPropertyChangedEventHandler(object sender, PropertyChangedEventArgs e)
        {
            // The sender is cast to ProductsSearchListViewModel. Nothing changes when no product
            // is selected or when the selected product already has the row's Product.Id, so
            // Model.Entity.Product must be loaded for this comparison.
            if ((sender as ProductsSearchListViewModel).SelectedModel != null)
            {
                if ((sender as ProductsSearchListViewModel).SelectedModel.Entity.Id != Model.Entity.Product.Id)
                {
                    try
                    {
                        // Null dimensions become 0 through GetValueOrDefault. The new measure unit
                        // ids change what InvoiceMeasureUnits returns on its next read. Any
                        // exception is caught and ignored, so fields assigned before the failing
                        // line keep their new values.
                        Model.Entity.ProductId = this.ProductsSearchListViewModel.SelectedModel.Entity.Id;
                        Model.Entity.Product = this.ProductsSearchListViewModel.SelectedModel.Entity;
                        Model.Entity.CertificationId = this.ProductsSearchListViewModel.SelectedModel.Entity.CertificationId;
                        Model.Entity.Description1 = this.ProductsSearchListViewModel.SelectedModel.Entity.Description1;
                        Model.Entity.Description2 = this.ProductsSearchListViewModel.SelectedModel.Entity.Description2;
                        Model.Entity.Description3 = this.ProductsSearchListViewModel.SelectedModel.Entity.Description3;
                        Model.Entity.Dimension1 = this.ProductsSearchListViewModel.SelectedModel.Entity.Dimension1.GetValueOrDefault();
                        Model.Entity.Dimension2 = this.ProductsSearchListViewModel.SelectedModel.Entity.Dimension2.GetValueOrDefault();
                        Model.Entity.Dimension3 = this.ProductsSearchListViewModel.SelectedModel.Entity.Dimension3.GetValueOrDefault();
                        Model.Entity.MainMeasureUnitId = this.ProductsSearchListViewModel.SelectedModel.Entity.MainMeasureUnitId;
                        Model.Entity.AlternativeMeasureUnitId = this.ProductsSearchListViewModel.SelectedModel.Entity.AlternativeMeasureUnitId;
                    }
                    catch (Exception)
                    {

                    }
                }
            }

        }

        #endregion

        #region Methods

        private bool CanSetProductsFilter(object param)
        {
            return true;
        }

        /// <summary>
        /// Clears the product search results whether param is null or not, and does not reload
        /// them.
        /// </summary>
        private void SetProductsFilter(object param)
        {
            if (param == null)
            {
                this.ProductsSearchListViewModel.ModelsList.Clear();
            }
            else
            {
                this.ProductsSearchListViewModel.ModelsList.Clear();
            }
        }

        #endregion
    }
}
