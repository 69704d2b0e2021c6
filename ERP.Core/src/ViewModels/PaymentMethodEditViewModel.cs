/*
 * Backs the form that edits an existing payment method. The form is built from the record's id, so
 * the view model loads its own copy through its DbContext. It exposes the same cached customer and
 * supplier bank-information combo lists as the add form and saves through the same path. On a
 * successful save it re-filters the source list and shows a message, and on failure it shows an
 * error.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class PaymentMethodEditViewModel : BaseEditViewModel<PaymentMethodModel, PaymentMethod>
    {
        #region Private Fields

        /// <summary>
        /// Null until first read, then cached, so each combo query runs at most once per view
        /// model.
        /// </summary>
        private Dictionary<int, string> _printedCustomerBankInformationsComboItems;
        private Dictionary<int, string> _printedSupplierBankInformationsComboItems;

        #endregion Private Fields

        #region Public Properties

        /// <summary>
        /// Every non-deleted item of the bank-information combo box except the supplier-information
        /// choice, keyed by id and labelled with its localized name.
        /// </summary>
        public Dictionary<int, string> PrintedCustomerBankInformationsComboItems
        {
            get
            {
                if (_printedCustomerBankInformationsComboItems == null)
                {
                    // Disposed when the if block ends, after ToDictionary has read all results.
                    using var comboBoxModels = new ComboBoxItemModel();

                    var comboBoxItems = comboBoxModels.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "PaymentMethodsPrintedBankInformations" && x.Id != PaymentMethodModel.PrintedBankInformationsSupplierInformations, new List<string>() { "ComboBox" });

                    _printedCustomerBankInformationsComboItems = comboBoxItems.ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey));
                }

                return _printedCustomerBankInformationsComboItems;
            }
        }

        /// <summary>
        /// Mirrors the customer list but excludes the customer-information choice instead.
        /// </summary>
        public Dictionary<int, string> PrintedSupplierBankInformationsComboItems
        {
            get
            {
                if (_printedSupplierBankInformationsComboItems == null)
                {
                    using var comboBoxModels = new ComboBoxItemModel();

                    var comboBoxItems = comboBoxModels.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "PaymentMethodsPrintedBankInformations" && x.Id != PaymentMethodModel.PrintedBankInformationsCustomerInformations, new List<string>() { "ComboBox" });

                    _printedSupplierBankInformationsComboItems = comboBoxItems.ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey));
                }

                return _printedSupplierBankInformationsComboItems;
            }
        }

        #endregion Public Properties

        #region Public Constructors

        /// <summary>
        /// Model is assigned from the record loaded by id before InitializeViewModel is called, so
        /// the base constructor alone leaves no model to work with.
        /// </summary>
        public PaymentMethodEditViewModel(IEditableListViewModel<PaymentMethodModel, PaymentMethod> editableListViewModel, int paymentMethodId) : base(editableListViewModel, paymentMethodId)
        {
            Model = new PaymentMethodModel(paymentMethodId, DbContext);

            InitializeViewModel();
        }

        #endregion Public Constructors

        #region Public Methods

        /// <summary>
        /// A null result from Save means failure. On success the source list is re-filtered so the
        /// edited values show, then the success message is queued on the window's dispatcher and
        /// true is returned. Otherwise the error message is queued and false is returned.
        /// </summary>
        public override async Task<bool> SaveAsync()
        {
            var result = Model.Save(DbContext);

            if (result != null)
            {
                SourceEditableListViewModel.Filter();

                Window.Dispatcher.Invoke(() =>
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                });

                return true;
            }
            else
            {
                Window.Dispatcher.Invoke(() =>
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
                });

                return false;
            }
        }

        public override async Task CancelAsync()
        {
        }

        #endregion Public Methods
    }
}
