/*
 * Backs the form that adds one purchase quote row to a parent list held by a
 * BaseInnerEditableListViewModel. The product picker, the product group selector and the
 * measure-unit combo are created or loaded lazily. The ProductId and ProductGroupId setters keep
 * them consistent: picking a product copies its group and main measure unit into the row, and
 * clears the cached unit list so it reloads with that product's units. Nothing is written to the
 * database here. SaveAsync only puts the row entity into the parent's FatherCollection and makes
 * the parent rebuild its row view models.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.Products;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.Properties;
using Infralution.Localization.Wpf;
using System.Data.Entity;
using ERP.Core.ViewModels.Quotes;
using ERP.Core.UserControls;
using MaterialDesignThemes.Wpf;
using ERP.Core.Interfaces;
using Meziantou.Framework.Win32;
using MongoDB.Driver.Core.Configuration;
using MongoDB.Driver;
using MongoDB.Bson;
using ERP.Core.ViewModels.Products;
using ERP.Domain.Utilities.MathExtensions;
using MongoDB.Driver.Linq;

namespace ERP.Core.ViewModels
{
    public class PurchaseQuoteRowAddViewModel : BaseAddViewModel<PurchaseQuoteRowModel, PurchaseQuoteRow>
    {
        #region Variáveis

        private ProductsSearchListViewModel _productsSearchListViewModel;
        private Dictionary<int, string> _productGroupComboItems;
        private Dictionary<int, string> _closingCodeComboItems;
        private Dictionary<int, string> _measureUnitsComboItems;
        private ProductGroupsProductCategoriesViewModel _productGroupsProductCategoriesViewModel;
        private int? _productGroupId;

        #endregion

        #region Propriedades

        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                // Built once, seeded with the row's current ProductId and owned by this form's
                // window.
                if (_productsSearchListViewModel == null)
                {
                    _productsSearchListViewModel = new ProductsSearchListViewModel(Model.Entity.ProductId, Window);
                    // The filter reads ProductGroupId through the captured view model each time
                    // the query is built, not once here, so the product search stays limited to
                    // whatever group is selected at that moment.
                    _productsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.ProductGroupId == ProductGroupId);
                }
                return _productsSearchListViewModel;
            }
            set
            {
                _productsSearchListViewModel = value;
            }
        }

        public Dictionary<int, string> ProductGroupComboItems
        {
            get
            {
                // Loaded once per view model from non-deleted groups, keyed by Id, with display
                // text built from Code and Description, e.g. code "G1" and description "Paper"
                // give "G1 - Paper". Later changes to groups are not seen by this instance.
                if (_productGroupComboItems == null)
                {
                    using (var productGroupModel = new ProductGroupModel())
                    {
                        _productGroupComboItems = productGroupModel.GetEntities(x => !x.IsDeleted).Select(x => new KeyValuePair<int, string>(x.Id, x.Code + " - " + x.Description)).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _productGroupComboItems;
            }
        }

        public Dictionary<int, string> ClosingCodeComboItems
        {
            get
            {
                // Same one-time load as ProductGroupComboItems, for non-deleted closing codes.
                if (_closingCodeComboItems == null)
                {
                    using (var closingCodeModel = new ClosingCodeModel())
                    {
                        _closingCodeComboItems = closingCodeModel.GetEntities(x => !x.IsDeleted).Select(x => new KeyValuePair<int, string>(x.Id, x.Code + " - " + x.Description)).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _closingCodeComboItems;
            }
        }

        public Dictionary<int, string> MeasureUnitsComboItems
        {
            get
            {
                // The ProductId setter clears this cache, so the next read reloads it for the
                // newly chosen product.
                if (_measureUnitsComboItems == null)
                {
                    using (var measureUnitModel = new MeasureUnitModel())
                    {
                        // With a product chosen, only its main and alternative units are offered,
                        // e.g. main unit 3 and alternative unit 7 give at most the keys 3 and 7. A
                        // missing Code shows as an empty string.
                        if (Model != null && Model.Product != null)
                        {
                            var mainMU = Model.Product.MainMeasureUnitId;
                            var altMU = Model.Product.AlternativeMeasureUnitId;

                            _measureUnitsComboItems = measureUnitModel.GetEntities(x => !x.IsDeleted && (x.Id == altMU || x.Id == mainMU)).Select(x => new KeyValuePair<int, string>(x.Id, x.Code ?? "")).ToDictionary(x => x.Key, x => x.Value);

                            // Returning here still disposes measureUnitModel, because the return
                            // leaves the using block.
                            return _measureUnitsComboItems;
                        }

                        // Without a product, every non-deleted unit is offered.
                        _measureUnitsComboItems = measureUnitModel.GetEntities(x => !x.IsDeleted).Select(x => new KeyValuePair<int, string>(x.Id, x.Code ?? "")).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _measureUnitsComboItems;
            }
        }

        public ProductGroupsProductCategoriesViewModel ProductGroupsProductCategoriesViewModel
        {
            get
            {
                if(_productGroupsProductCategoriesViewModel == null)
                {
                    // The selector reads and writes this view model's properties through these
                    // callbacks. A null group it sets is stored as 0, and an unset group or
                    // product is reported to it as 0. No callbacks are passed for the third and
                    // fourth slots.
                    _productGroupsProductCategoriesViewModel = new ProductGroupsProductCategoriesViewModel(value => ProductGroupId = value ?? default, () => ProductGroupId ?? default, null, null, value => ProductId = value, () => ProductId ?? default);
                }
                return _productGroupsProductCategoriesViewModel;
            }
        }

        public int? ProductGroupId
        {
            get
            {
                // While a product is selected, the group is always taken from that product and
                // overwrites the stored value. The stored value only counts when ProductId is null
                // or 0.
                if (!MathExtensions.IsNullOrZero(Model.Entity.ProductId))
                {
                    _productGroupId = Model.Product.ProductGroupId;
                }

                return _productGroupId;
            }
            set
            {
                _productGroupId = value;

                // Choosing a real group clears the product selection in the search list, so a
                // product from another group is not left selected. Reading
                // ProductsSearchListViewModel here also creates it if needed. Setting 0 or null
                // keeps the selection.
                if (!MathExtensions.IsNullOrZero(value))
                {
                    ProductsSearchListViewModel.SelectedModel = null;
                }

                NotifyPropertyChanged(nameof(ProductGroupId));
            }
        }

        public int? ProductId
        {
            get => Model.ProductId;
            set
            {
                // A null product is stored as 0.
                Model.ProductId = value ?? default;

                // For a real product, its group and main measure unit are copied into the row. The
                // group goes through the ProductGroupId setter, so that setter's side effects run
                // as well.
                if (!MathExtensions.IsNullOrZero(Model.Entity.ProductId))
                {
                    ProductGroupId = Model.Product.ProductGroupId;
                    Model.Entity.InvoiceMeasureUnitId = Model.Product.MainMeasureUnitId;
                }

                // Dropping the cache and raising the notification makes the combo re-read
                // MeasureUnitsComboItems. It then lists only the new product's units, or every
                // unit if Model.Product is null.
                _measureUnitsComboItems = null;
                NotifyPropertyChanged(nameof(MeasureUnitsComboItems));
                // Model.Product is announced on the model so that bindings to product details
                // refresh too.
                Model.NotifyPropertyChanged(nameof(Model.Product));

                NotifyPropertyChanged(nameof(ProductId));
            }
        }

        #endregion

        #region Métodos

        public PurchaseQuoteRowAddViewModel(IEditableListViewModel<PurchaseQuoteRowModel, PurchaseQuoteRow> editableListViewModel, PurchaseQuoteRowModel entityModel) : base(editableListViewModel, entityModel)
        {
        }

        public PurchaseQuoteRowAddViewModel(BaseInnerEditableListViewModel<PurchaseQuoteRowModel, PurchaseQuoteRow> innerEditableListViewModel, PurchaseQuoteRowModel entityModel) : base(innerEditableListViewModel, entityModel)
        {
        }

        /// <summary>
        /// Adds the row entity to the parent's FatherCollection unless it is already there, so
        /// saving the same form twice does not add it twice. It then announces ModelsList and sets
        /// the parent's row view model list to null, so the parent rebuilds those view models from
        /// the updated list on the next read. Always returns true.
        /// </summary>
        public async override Task<bool> SaveAsync()
        {
            if (!SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity))
            {
                SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);
            }

            SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(SourceInnerEditableListViewModel.ModelsList));
            (SourceInnerEditableListViewModel as PurchaseQuoteRowsInnerEditableListViewModel).PurchaseQuoteRowCollectionItemsViewModel = null;

            return true;
        }

        public override void OpenNotes()
        {
            // Notes are read through the parent list's DbContext, the same context used for the
            // quote rows, and are bound to this row's model.
            var notesViewModel = new NotesViewModel<PurchaseQuoteRow, PurchaseQuoteRowModel>(SourceInnerEditableListViewModel.DbContext.NoteUsages, SourceInnerEditableListViewModel.DbContext.Notes, Model);

            var notesWindow = new NotesWindow(notesViewModel);

            // Opens modally over this form's window with a localized title.
            WindowsManager.OpenWindowDialog(notesWindow, Window, App.Resources.GetByKey("Default.Tooltips.Notes.Text"));
        }

        #endregion
    }
}
