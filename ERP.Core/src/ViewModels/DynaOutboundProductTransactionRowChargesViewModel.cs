/*
 * Lets the user pick open charges for a delivery row's sales order row and turn each checked one
 * into a new product transaction row. On first read, the charge list is loaded from the database
 * and wrapped as checkable items. The save command then builds one row per checked charge, numbers
 * the rows in sequence after the transaction's existing rows and marks each charge closed. It
 * saves everything in a single SaveChanges call and closes the window only when that call does not
 * return -1.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    internal class DynaOutboundProductTransactionRowChargesViewModel : BaseViewModel
    {
        #region Commands Declarations
        private DelegateCommand _innerDialogsSaveCommand;
        #region Properties
        public DelegateCommand InnerDialogsSaveCommand
        {
            get
            {
                if (_innerDialogsSaveCommand == null)
                {
                    // Created on first access and then reused, so the OnValidationTickElapsed
                    // refresh and any bound control share one instance.
                    _innerDialogsSaveCommand = new DelegateCommand(param => InnerDialogsSave(param), param => CanInnerDialogsSave(param));
                }

                return _innerDialogsSaveCommand;
            }
        }
        #endregion Properties
        #endregion Commands Declarations

        #region Fields
        private ObservableCollection<DynaOutboundProductTransactionRowChargesViewModelCollectionItem> _chargesCollectionItemViewModel;
        #endregion Fields

        #region Properties
        public DynaOutboundProductTransactionRowModel Model { get; set; }

        public bool IsInitialized { get; set; }
        public ObservableCollection<DynaOutboundProductTransactionRowChargesViewModelCollectionItem> ChargesCollectionItemViewModel
        {
            get
            {
                // Loaded once and cached, so later database changes do not reach an open dialog.
                // The query runs through the UI dispatcher, and IsInitialized is set only after
                // the collection exists.
                if (_chargesCollectionItemViewModel == null)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        int palletProductTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:Pallet");
                        // Keeps only charges that are not closed or deleted, belong to the
                        // delivery's sales order row and have the transaction's type. Charges that
                        // are both advance charges and for a product whose material type is the
                        // configured pallet type are left out.
                        List<Charge> charges = DbContext.Charges.Where(x => !(x.IsAdvance && x.Product.ProductGroup.Material.ProductTypeId == palletProductTypeId) && x.SalesOrderRowId == Model.Delivery.SalesOrderRowId && x.TransactionTypeId == Model.OutboundProductTransactionModel.Entity.TransactionTypeId && !x.IsClosed && !x.IsDeleted).ToList();
                        List<ChargeModel> chargeModels = charges.Select(x => new ChargeModel(x)).ToList();
                        _chargesCollectionItemViewModel = new ObservableCollection<DynaOutboundProductTransactionRowChargesViewModelCollectionItem>(chargeModels.Select(x => new DynaOutboundProductTransactionRowChargesViewModelCollectionItem(x, Window, DbContext)));
                    });
                    IsInitialized = true;
                }

                return _chargesCollectionItemViewModel;
            }
        }
        #endregion Properties

        public DynaOutboundProductTransactionRowChargesViewModel(DynaOutboundProductTransactionRowModel outboundProductTransactionRowModel, ErpDatabaseContainer dbContext) : base(true)
        {
            Model = outboundProductTransactionRowModel;
            DbContext = dbContext;
        }

        #region Methods
        public override Task OnValidationTickElapsed()
        {
            // Makes bound controls ask CanInnerDialogsSave again on each validation tick. That
            // method currently always returns true.
            InnerDialogsSaveCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }

        private bool CanInnerDialogsSave(object param)
        {
            return true;
        }

        private bool InnerDialogsSave(object param)
        {
            // Numbering starts one above what GetNextRowNumber returns. If it returns 5, three
            // checked charges become rows 6, 7 and 8.
            int runningRowNumber = Model.GetNextRowNumber(DbContext) + 1;
            foreach (var chargeItem in ChargesCollectionItemViewModel.Where(x => x.IsChecked).ToList())
            {
                ProductTransactionRow newProductTransactionRow = ChargeModel.BuildRow(Model.Entity.ProductTransaction, chargeItem.Model.Entity, DbContext);
                newProductTransactionRow.RowNumber = runningRowNumber;
                DbContext.ProductTransactionRows.Add(newProductTransactionRow);
                // Closing the charge keeps it out of the !IsClosed filter the next time the list
                // loads.
                chargeItem.Model.Entity.IsClosed = true;
                runningRowNumber++;
            }
            // The new rows and the closed flags are saved together. On -1 the method returns false
            // and the window stays open.
            var result = DbContext.SaveChanges();
            if(result == -1)
            {
                return false;
            }
            Window.Close();
            return true;
        }
        #endregion Methods

        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
        }
    }

    public class DynaOutboundProductTransactionRowChargesViewModelCollectionItem : BaseCollectionItemViewModel<ChargeModel, Charge>
    {
        private bool _isChecked;
        #region Properties
        /// <summary>
        /// Raises change notification so the check box stays in sync. InnerDialogsSave reads this
        /// flag to choose which charges become rows.
        /// </summary>
        public bool IsChecked { get { return _isChecked; } set { _isChecked = value; NotifyPropertyChanged("IsChecked"); } }

        #endregion

        public DynaOutboundProductTransactionRowChargesViewModelCollectionItem(ChargeModel model,
        DynaWindow window, ErpDatabaseContainer dbContext) : base(model, window, dbContext)
        {
        }
    }
}
