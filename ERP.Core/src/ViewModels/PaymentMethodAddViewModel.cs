/*
 * Backs the form that creates a payment method. It offers two lazily loaded lists of printed bank
 * information choices, one for customers and one for suppliers, and saves the new model through
 * the shared database context. After a successful save it refreshes the list view model that
 * opened it and shows a message in the hosting window. On failure it shows an error message
 * instead.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace ERP.Core.ViewModels
{
    public class PaymentMethodAddViewModel : BaseAddViewModel<PaymentMethodModel, PaymentMethod>
    {
        #region Private Fields

        /// <summary>
        /// Caches for the two combo lists. Each stays null until its property is first read and is
        /// then kept for the life of this view model, so later changes to the combo items are not
        /// seen.
        /// </summary>
        private Dictionary<int, string> _printedCustomerBankInformationsComboItems;
        private Dictionary<int, string> _printedSupplierBankInformationsComboItems;

        #endregion Private Fields

        #region Public Properties

        /// <summary>
        /// Lists every non-deleted item of the payment method bank-information combo box except the
        /// supplier-information choice, keyed by item id and labelled with its localized name.
        /// </summary>
        public Dictionary<int, string> PrintedCustomerBankInformationsComboItems
        {
            get
            {
                if (_printedCustomerBankInformationsComboItems == null)
                {
                    // Disposed at the end of this if block, so ToDictionary must read the query
                    // fully inside it.
                    using var comboBoxModels = new ComboBoxItemModel();

                    var comboBoxItems = comboBoxModels.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "PaymentMethodsPrintedBankInformations" && x.Id != PaymentMethodModel.PrintedBankInformationsSupplierInformations, new List<string>() { "ComboBox" });

                    _printedCustomerBankInformationsComboItems = comboBoxItems.ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey));
                }

                return _printedCustomerBankInformationsComboItems;
            }
        }

        /// <summary>
        /// Runs the same query as the customer list but drops the customer-information choice
        /// instead, so neither list shows the option meant for the other side.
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

        public PaymentMethodAddViewModel(IEditableListViewModel<PaymentMethodModel, PaymentMethod> editableListViewModel, PaymentMethodModel entityModel)
            : base(editableListViewModel, entityModel)
        {
        }

        #endregion Public Constructors

        #region Public Methods

        /// <summary>
        /// A null result from Model.Save counts as failure and anything else as success. On success
        /// the source list is re-filtered first so the new row appears, the message is queued
        /// through the window's dispatcher, and the method returns true. Otherwise only the error
        /// message is queued and it returns false.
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
