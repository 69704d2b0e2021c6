/*
 * Lists the pallet rows of one inbound transaction row for picking only, wrapping each pallet
 * model in an item view model and offering commands to open a pallet window, copy an SSCC to the
 * clipboard and clear external references. It also keeps a recap that groups the listed pallets by
 * quantity. ItemViewModels is built from ModelsList on first read and then cached, so the recap
 * methods count from that cached set. LoadPalletRecap must run before UpdatePalletRecapItem,
 * because PalletRecapItems stays null until then.
 */
using System;
using System.Data.Entity;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Linq;
using ERP.Core.Interfaces;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.Models;
using ERP.Database;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Domain.ComboBoxItems;
using ERP.Core.UserControls.Pallets;

namespace ERP.Core.ViewModels
{
    public class DynaInboundProductTransactionRowPalletsNewLabelInnerEditableListViewModel
        : BaseInnerEditableListViewModel<DynaInboundProductTransactionRowPalletReturnModel, ProductTransactionRowPallet>
    {
        #region Fields (9) 

        private DelegateCommand _openPalletCommand;
        private DelegateCommand _copyToClipboardCommand;
        private DelegateCommand _clearExternalCodesCommand;
        private ObservableCollection<DynaInboundProductTransactionRowPalletReturnNewLabelItemViewModel> _itemViewModels = null;
        public Action PalletQuantityChanged;
        private ObservableCollection<PalletRecapItem> _palletRecapItems = null;
        public DynaInboundProductTransactionRowReturnModel SourceModel;
        /// <summary>
        /// Null means not yet computed; HasPalletsBeenUsed fills it on first read.
        /// </summary>
        private bool? _hasPalletsBeenUsed;
        private bool disposedValue;

        #endregion Fields 


        #region Constructors (1) 

        public DynaInboundProductTransactionRowPalletsNewLabelInnerEditableListViewModel(ObservableCollection<ProductTransactionRowPallet> fatherCollection, ErpDatabaseContainer dbContext, Func<ProductTransactionRowPallet, bool> defaultWhereExpression, DynaInboundProductTransactionRowReturnModel rowReturnModel = null, Action palletQuantityChanged = null)
            : base(fatherCollection, dbContext, defaultWhereExpression)
        {
            this.SourceModel = rowReturnModel;
            this.PalletQuantityChanged = palletQuantityChanged;
        }

        #endregion Constructors 


        #region Properties (8) 

        public DelegateCommand OpenPalletCommand
        {
            get
            {
                if (_openPalletCommand == null)
                {
                    // A parameter that is not an int becomes null through the as cast, and
                    // OpenPallet then returns without opening anything.
                    _openPalletCommand = new DelegateCommand((param) => OpenPallet(param as int?));

                }

                return _openPalletCommand;
            }
        }

        public DelegateCommand CopyToClipboardCommand
        {
            get
            {
                if (_copyToClipboardCommand == null)
                {
                    _copyToClipboardCommand = new DelegateCommand((param) => CopyToClipboard(param as string));

                }

                return _copyToClipboardCommand;
            }
        }

        public DelegateCommand ClearExternalCodesCommand
        {
            get
            {
                if (_clearExternalCodesCommand == null)
                {
                    _clearExternalCodesCommand = new DelegateCommand((param) => ClearExternalCodes());

                }

                return _clearExternalCodesCommand;
            }
        }

        public ObservableCollection<DynaInboundProductTransactionRowPalletReturnNewLabelItemViewModel> ItemViewModels
        {
            get
            {
                if (_itemViewModels == null)
                {
                    // Created once from ModelsList and cached; each item gets this view model as
                    // its parent, along with the window and the database context.
                    _itemViewModels = new ObservableCollection<DynaInboundProductTransactionRowPalletReturnNewLabelItemViewModel>(this.ModelsList.Select(x => new DynaInboundProductTransactionRowPalletReturnNewLabelItemViewModel(x, this.Window, this.DbContext, this)));
                }

                return _itemViewModels;
            }
        }

        public bool IsAlternativeMeasureUnitEqual
        {
            get
            {
                // Reads SourceModel.Entity, so it needs a row model passed to the constructor,
                // where the parameter defaults to null.
                return this.SourceModel.Entity.MainMeasureUnitId == this.SourceModel.Entity.AlternativeMeasureUnitId;
            }
        }

        public ObservableCollection<PalletRecapItem> PalletRecapItems
        {
            get
            {
                return this._palletRecapItems;
            }
        }

        public bool IsPaperRoll
        {
            get
            {
                // Runs a database query on every read rather than caching; FirstOrDefault gives
                // the default product type when no product matches the id.
                var productTypeCode = this.DbContext.Products.Where(x => x.Id == this.SourceModel.Entity.ProductId).Select(x => x.ProductGroup.Material.ProductTypeId).FirstOrDefault();
                return productTypeCode == ProductGroupProductTypes.PaperRoll;
            }
        }

        public bool HasPalletsBeenUsed
        {
            get
            {
                if (!this._hasPalletsBeenUsed.HasValue)
                {
                    // Only pallets that are saved (Id not 0) and not deleted are checked; the
                    // result is cached, so later changes to the list do not change it.
                    this._hasPalletsBeenUsed = this.ModelsList.Where(x => !x.Entity.IsDeleted && x.Entity.Id != 0).Any(x => x.HasLaterMovements);
                }

                return (bool)this._hasPalletsBeenUsed;
            }
        }

        #endregion Properties 


        #region Methods (5) 

        // Public Methods (5) 

        public void OpenPallet(int? palletId)
        {
            // Null and zero ids are both ignored.
            if (palletId.IsNullOrZero())
            {
                return;
            }

            WindowsManager.OpenWindow(new ViewWindow(new PalletView(null, new PalletModel((int)palletId, this.DbContext)), false), "Pallets.PalletView.Title.Label");
        }
        
        public void CopyToClipboard(string sscc)
        {
            if (string.IsNullOrEmpty(sscc))
            {
                return;
            }

            // The true argument keeps the text on the clipboard after the application exits, and
            // the call retries up to 10 times, 100 ms apart, if the clipboard is busy.
            System.Windows.Forms.Clipboard.SetDataObject(sscc, true, 10, 100);
        }

        public void ClearExternalCodes()
        {
            foreach (var item in this.ItemViewModels)
            {
                // Changes the pallet entity itself; the notification is raised on the item because
                // the list binds to the item view models.
                item.Model.Entity.Pallet.ExternalReference = null;
                item.NotifyPropertyChanged("ExternalReference");
            }
        }

        public void LoadPalletRecap()
        {
            if (_palletRecapItems != null) 
            {
                // The old collection is emptied before being replaced, so a view still bound to
                // the old instance shows nothing stale.
                _palletRecapItems.Clear();
            }
                
            _palletRecapItems = null;
            _palletRecapItems = _getPalletRecapItems();
            // Needed because the property now returns a new instance that bindings would not
            // otherwise pick up.
            this.NotifyPropertyChanged(nameof(this.PalletRecapItems));
        }

        /// <summary>
        /// Recounts the recap row for a quantity that has just been set; zero is ignored because
        /// the recap never lists zero quantities.
        /// </summary>
        public void UpdatePalletRecapItem(decimal palletQuantity)
        {
            if (palletQuantity == 0)
            {
                return;
            }

            // When the quantity has its own row, that row's Udc is recounted over all items, not
            // increased by one.
            if (this.PalletRecapItems.Any(x => x.Quantity == palletQuantity))
            {
                //Increment the counter
                this.PalletRecapItems.Where(x => x.Quantity == palletQuantity).First().Udc = this.ItemViewModels.Count(x => x.Model.Entity.Quantity == palletQuantity);
            }
            else
            {
                // Otherwise the quantity belongs to the null-quantity block row, which First
                // requires to exist. Example: rows 10 and 5 plus the block row, new quantity 7:
                // the block counts every item whose quantity is not 0, 10 or 5.
                List<decimal> quantities = this.PalletRecapItems.Where(x => x.Quantity != null).Select(x => (decimal)x.Quantity).ToList();

                //Increment the counter
                this.PalletRecapItems.Where(x => x.Quantity == null).First().Udc = this.ItemViewModels.Count(x => x.Model.Entity.Quantity != Decimal.Zero && !quantities.Contains(x.Model.Entity.Quantity));
            }
        }

        #endregion Methods

        #region Other Methods

        private ObservableCollection<PalletRecapItem> _getPalletRecapItems()
        {
            // Distinct non-zero quantities, each with the number of items holding it, sorted by
            // that count and then by quantity, both descending. Example: quantities 10, 10, 10, 5,
            // 5, 8 give (10, 3), (5, 2), (8, 1).
            var pallets = this.ItemViewModels.Select(x => x.Model.Entity.Quantity).Distinct().Where(x => x != Decimal.Zero).Select(x => new { Quantity = x, Udc = this.ItemViewModels.Count(collectionItem => collectionItem.Model.Entity.Quantity == x) }).OrderByDescending(x => x.Udc).ThenByDescending(x => x.Quantity).ToList();

            int blockedRemainingPallets = 0;

            //If the total quantities of pallets is greater than 10 then set the rest of the pallets on a block at the end
            if (pallets.Count() > 10)
            {
                // With more than 10 groups, only the first six are kept and the counts of the rest
                // are summed into one block. Example: 12 groups give six rows plus a block of the
                // other six counts; exactly 10 groups all stay as rows.
                foreach (var item in pallets.Skip(6).ToList())
                {
                    blockedRemainingPallets += item.Udc;
                    pallets.Remove(item);
                }
            }

            ObservableCollection<PalletRecapItem> palletsRecap = new ObservableCollection<PalletRecapItem>(
                pallets.Select(x => new PalletRecapItem(x.Quantity, 0, x.Udc)).ToList()
            );

            if (blockedRemainingPallets != 0)
            {
                // A null quantity marks the block row, which UpdatePalletRecapItem looks for when
                // a quantity has no row of its own.
                palletsRecap.Add(new PalletRecapItem(null, 0, blockedRemainingPallets));
            }

            return palletsRecap;
        }

        /// <summary>
        /// The pallets are picked, not added, deleted or edited from this list.
        /// </summary>
        public override void Add(object param)
        {
            // Add, Delete and Edit all throw, so the list can only be changed through the pallet
            // entities themselves.
            throw new NotSupportedException();
        }

        public override void Delete(DynaInboundProductTransactionRowPalletReturnModel model)
        {
            throw new NotSupportedException();
        }

        public override void Edit(DynaInboundProductTransactionRowPalletReturnModel model)
        {
            throw new NotSupportedException();
        }

        public override DynaInboundProductTransactionRowPalletReturnModel ModelBuilder(ProductTransactionRowPallet entity)
        {
            return new DynaInboundProductTransactionRowPalletReturnModel(entity);
        }

        protected override void Dispose(bool disposing)
        {
            // The base class is disposed on every call, while disposedValue limits this class's
            // own cleanup to the first call, so items are not disposed twice.
            base.Dispose(disposing);

            if (!disposedValue)
            {
                if (disposing)
                {
                    this._openPalletCommand = null;
                    this._copyToClipboardCommand = null;
                    this._clearExternalCodesCommand = null;

                    if (_itemViewModels != null)
                    {
                        foreach (var item in _itemViewModels)
                        {
                            // Items are disposed before the collection is cleared, while they can
                            // still be reached.
                            item.Dispose();
                        }

                        _itemViewModels.Clear();
                        _itemViewModels = null;
                    }

                    if (_palletRecapItems != null)
                    {
                        foreach (var item in PalletRecapItems)
                        {
                            // Iterates through the property, which returns the same field checked
                            // just above.
                            item.Dispose();
                        }

                        _palletRecapItems.Clear();
                        _palletRecapItems = null;
                    }

                }

                disposedValue = true;
            }
        }
        #endregion Other Methods 
    }
}
