/*
 * Drives an add dialog for a transaction type. It exposes two inner editable lists over the
 * entity's rule collections and lookup dictionaries for the form's combo boxes. Every property is
 * built on its first read and then cached for the life of the view model, so each database lookup
 * runs once per dialog and later changes to the underlying tables or flags are not seen. On save,
 * the linked-type selection is flattened into the entity, the model is saved through the shared
 * DbContext, and the source list is re-filtered before a message is queued on the window.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Database;
using ERP.Domain.Helpers;
using LinqKit;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class TransactionTypeAddViewModel : BaseAddViewModel<TransactionTypeModel, TransactionType>
    {
        #region Properties

        /// <summary>
        /// Created on first read and wrapping the entity's own TransactionTypePalletRules
        /// collection with the same DbContext that SaveAsync passes to Model.Save, so rows edited
        /// here are persisted by that save; Model.Entity must already be set when a binding first
        /// reads this property.
        /// </summary>
        private TransactionTypePalletRulesInnerEditableListViewModel _transactionTypePalletRulesInnerEditableListViewModel;
        public TransactionTypePalletRulesInnerEditableListViewModel TransactionTypePalletRulesInnerEditableListViewModel
        {
            get
            {
                if (_transactionTypePalletRulesInnerEditableListViewModel == null)
                {
                    _transactionTypePalletRulesInnerEditableListViewModel = new TransactionTypePalletRulesInnerEditableListViewModel(Model.Entity.TransactionTypePalletRules, DbContext);
                }

                return _transactionTypePalletRulesInnerEditableListViewModel;
            }
        }

        /// <summary>
        /// Same lazy pattern as the pallet rules list, wrapping the entity's
        /// TransactionTypeChildrenRules collection with the shared DbContext.
        /// </summary>
        private TransactionTypeChildrenRulesInnerEditableListViewModel _transactionTypeChildrenRulesInnerEditableListViewModel;
        public TransactionTypeChildrenRulesInnerEditableListViewModel TransactionTypeChildrenRulesInnerEditableListViewModel
        {
            get
            {
                if (_transactionTypeChildrenRulesInnerEditableListViewModel == null)
                {
                    _transactionTypeChildrenRulesInnerEditableListViewModel = new TransactionTypeChildrenRulesInnerEditableListViewModel(Model.Entity.TransactionTypeChildrenRules, DbContext);
                }

                return _transactionTypeChildrenRulesInnerEditableListViewModel;
            }
        }

        /// <summary>
        /// Integer keys are the values the combo box stores, and labels come from resources; the
        /// set is chosen once, on the first read, from TrayAssemblyHelper.
        /// </summary>
        private Dictionary<int, string> _trayAssemblyActionTypesComboItems;
        public Dictionary<int, string> TrayAssemblyActionTypesComboItems
        {
            get
            {
                if (_trayAssemblyActionTypesComboItems == null)
                {
                    _trayAssemblyActionTypesComboItems = new Dictionary<int, string>();
                    // When IsActive is not true the dictionary stays empty and is cached that way,
                    // so the combo shows no items even if the flag changes later in the dialog.
                    if (TrayAssemblyHelper.IsActive == true)
                    {
                        bool isTrayAssembly = TrayAssemblyHelper.IsTrayAssembly;
                        // The two branches offer different key sets; keys 2 and 4 appear in both
                        // with the same resource labels, while 5 and 6 appear only in the first
                        // branch and 0, 1, 3 and 7 only in the second.
                        if (isTrayAssembly)
                        {
                            _trayAssemblyActionTypesComboItems.Add(5, Resources.TrayAssemblyActionTypes_TrayAssemblyInbound);
                            _trayAssemblyActionTypesComboItems.Add(2, Resources.TrayAssemblyActionTypes_TrayAssemblyOutbound);
                            _trayAssemblyActionTypesComboItems.Add(4, Resources.TrayAssemblyActionTypes_TrayAssemblyConsumption);
                            _trayAssemblyActionTypesComboItems.Add(6, Resources.TrayAssemblyActionTypes_TrayAssemblyPurchaseFromInvoiceCustomer);
                        }
                        else
                        {
                            _trayAssemblyActionTypesComboItems.Add(1, Resources.TrayAssemblyActionTypes_InFromTrayAssembly);
                            _trayAssemblyActionTypesComboItems.Add(0, Resources.TrayAssemblyActionTypes_OffToTrayAssembly);
                            _trayAssemblyActionTypesComboItems.Add(2, Resources.TrayAssemblyActionTypes_TrayAssemblyOutbound);
                            _trayAssemblyActionTypesComboItems.Add(3, Resources.TrayAssemblyActionTypes_TrayAssemblyInvoicedOutbound);
                            _trayAssemblyActionTypesComboItems.Add(4, Resources.TrayAssemblyActionTypes_TrayAssemblyConsumption);
                            _trayAssemblyActionTypesComboItems.Add(7, Resources.TrayAssemblyActionTypes_SaleToTrayAssembly);
                        }
                    }
                }

                return _trayAssemblyActionTypesComboItems;
            }
        }

        /// <summary>
        /// Keyed by the FiscalDateRuleMode enum itself, so the selected key can be bound directly
        /// to an enum-typed property.
        /// </summary>
        private Dictionary<FiscalDateRuleMode, string> _fiscalDateRuleModeComboItems;
        public Dictionary<FiscalDateRuleMode, string> FiscalDateRuleModeComboItems
        {
            get
            {
                if (_fiscalDateRuleModeComboItems == null)
                {
                    _fiscalDateRuleModeComboItems = new Dictionary<FiscalDateRuleMode, string>();
                    _fiscalDateRuleModeComboItems.Add(FiscalDateRuleMode.DocumentDate, Resources.Entities_ProductTransaction_Properties_DocumentDate_Label);
                    // The second entry's label joins two existing resource strings with " / "
                    // rather than using a resource of its own.
                    _fiscalDateRuleModeComboItems.Add(FiscalDateRuleMode.IssueDateFallsBackToTransportDate, Resources.Entities_ProductTransaction_Properties_IssueDate_Label + " / " + Resources.ShippedReport_Properties_TransportDateTime_Label);
                }

                return _fiscalDateRuleModeComboItems;
            }
        }

        /// <summary>
        /// Loads the non-deleted ComboBoxItem rows whose parent ComboBox has the description
        /// "TransactionTypeAccountTypes", with "ComboBox" passed as an include; ToDictionary runs
        /// inside the using block so the query executes before the model is disposed, and each
        /// label comes from App.Resources.GetByKey with the row's NameResourceKey and Name.
        /// </summary>
        private Dictionary<int, string> _accountTypesComboItems;
        public Dictionary<int, string> AccountTypesComboItems
        {
            get
            {
                if (_accountTypesComboItems == null)
                {
                    using (var comboBoxItemModel = new ComboBoxItemModel())
                    {
                        _accountTypesComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "TransactionTypeAccountTypes", new List<string>() { "ComboBox" }).ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey, x.Name));
                    }
                }

                return _accountTypesComboItems;
            }
        }

        /// <summary>
        /// Same query-and-cache pattern as AccountTypesComboItems, selecting items of the
        /// "TransactionTypeInvoicings" combo box.
        /// </summary>
        private Dictionary<int, string> _invoicingComboItems;
        public Dictionary<int, string> InvoicingComboItems
        {
            get
            {
                if (_invoicingComboItems == null)
                {
                    using (var comboBoxItemModel = new ComboBoxItemModel())
                    {
                        _invoicingComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "TransactionTypeInvoicings", new List<string>() { "ComboBox" }).ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey, x.Name));
                    }
                }

                return _invoicingComboItems;
            }
        }

        /// <summary>
        /// Same pattern, selecting items of the "TransactionTypeTreatments" combo box.
        /// </summary>
        private Dictionary<int, string> _treatmentsComboItems;
        public Dictionary<int, string> TreatmentsComboItems
        {
            get
            {
                if (_treatmentsComboItems == null)
                {
                    using (var comboBoxItemModel = new ComboBoxItemModel())
                    {
                        _treatmentsComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "TransactionTypeTreatments", new List<string>() { "ComboBox" }).ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey, x.Name));
                    }
                }

                return _treatmentsComboItems;
            }
        }

        /// <summary>
        /// Same pattern, selecting items of the "TransactionTypeIsFiscal" combo box.
        /// </summary>
        private Dictionary<int, string> _isFiscalComboItems;
        public Dictionary<int, string> IsFiscalComboItems
        {
            get
            {
                if (_isFiscalComboItems == null)
                {
                    using (var comboBoxItemModel = new ComboBoxItemModel())
                    {
                        _isFiscalComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "TransactionTypeIsFiscal", new List<string>() { "ComboBox" }).ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey, x.Name));
                    }
                }

                return _isFiscalComboItems;
            }
        }

        /// <summary>
        /// Same pattern, selecting items of the "TransactionTypeIsManagement" combo box.
        /// </summary>
        private Dictionary<int, string> _isManagementComboItems;
        public Dictionary<int, string> IsManagementComboItems
        {
            get
            {
                if (_isManagementComboItems == null)
                {
                    using (var comboBoxItemModel = new ComboBoxItemModel())
                    {
                        _isManagementComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "TransactionTypeIsManagement", new List<string>() { "ComboBox" }).ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey, x.Name));
                    }
                }

                return _isManagementComboItems;
            }
        }

        /// <summary>
        /// Same pattern, selecting items of the "TransactionTypeSubcontractorTreatments" combo box.
        /// </summary>
        private Dictionary<int, string> _subcontractorTreatmentsComboItems;
        public Dictionary<int, string> SubcontractorTreatmentsComboItems
        {
            get
            {
                if (_subcontractorTreatmentsComboItems == null)
                {
                    using (var comboBoxItemModel = new ComboBoxItemModel())
                    {
                        _subcontractorTreatmentsComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "TransactionTypeSubcontractorTreatments", new List<string>() { "ComboBox" }).ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey, x.Name));
                    }
                }

                return _subcontractorTreatmentsComboItems;
            }
        }

        /// <summary>
        /// Same pattern, selecting items of the "TransactionTypeThirdPartyTreatments" combo box.
        /// </summary>
        private Dictionary<int, string> _thirdPartyTreatmentsComboItems;
        public Dictionary<int, string> ThirdPartyTreatmentsComboItems
        {
            get
            {
                if (_thirdPartyTreatmentsComboItems == null)
                {
                    using (var comboBoxItemModel = new ComboBoxItemModel())
                    {
                        _thirdPartyTreatmentsComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "TransactionTypeThirdPartyTreatments", new List<string>() { "ComboBox" }).ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey, x.Name));
                    }
                }

                return _thirdPartyTreatmentsComboItems;
            }
        }

        /// <summary>
        /// Same pattern, selecting items of the "TransactionTypesValueTypes" combo box, with the
        /// description used exactly as written.
        /// </summary>
        private Dictionary<int, string> _valueTypesComboItems;
        public Dictionary<int, string> ValueTypesComboItems
        {
            get
            {
                if (_valueTypesComboItems == null)
                {
                    using (var comboBoxItemModel = new ComboBoxItemModel())
                    {
                        _valueTypesComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "TransactionTypesValueTypes", new List<string>() { "ComboBox" }).ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey, x.Name));
                    }
                }

                return _valueTypesComboItems;
            }
        }

        /// <summary>
        /// Lists every non-deleted counter keyed by Id, labelled with its stored Description and no
        /// resource lookup.
        /// </summary>
        private Dictionary<int, string> _countersComboItems;
        public Dictionary<int, string> CountersComboItems
        {
            get
            {
                if (_countersComboItems == null)
                {
                    using (var counterModel = new CounterModel())
                    {
                        _countersComboItems = counterModel.GetEntities(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Description);
                    }
                }

                return _countersComboItems;
            }
        }

        /// <summary>
        /// Only templates whose related Table has EntityName "ProductTransaction" are offered;
        /// "Table" is passed as an include alongside the filter.
        /// </summary>
        private Dictionary<int, string> _pdfTemplatesComboItems;
        public Dictionary<int, string> PdfTemplatesComboItems
        {
            get
            {
                if (_pdfTemplatesComboItems == null)
                {
                    using (var pdfTemplatesModel = new PdfTemplateModel())
                    {
                        _pdfTemplatesComboItems = pdfTemplatesModel.GetEntities(x => !x.IsDeleted && x.Table.EntityName == "ProductTransaction", new List<string>() { "Table" }).ToDictionary(x => x.Id, x => x.Name);
                    }
                }

                return _pdfTemplatesComboItems;
            }
        }

        /// <summary>
        /// Unlike the other ComboBoxItem lookups, the label is resolved from NameResourceKey alone,
        /// without passing the row's Name as a second argument.
        /// </summary>
        private Dictionary<int, string> _referencesComboItems;
        public Dictionary<int, string> ReferencesComboItems
        {
            get
            {
                if (_referencesComboItems == null)
                {
                    using (var comboBoxItemModel = new ComboBoxItemModel())
                    {
                        _referencesComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "TransactionTypeReferences", new List<string>() { "ComboBox" }).ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey));
                    }
                }

                return _referencesComboItems;
            }
        }

        /// <summary>
        /// Three fixed entries keyed by TransactionTypeAllowedSign; the Positive and Negative
        /// labels reuse resource strings from the closing code results combo.
        /// </summary>
        private Dictionary<TransactionTypeAllowedSign, string> _allowedSignsComboItems;
        public Dictionary<TransactionTypeAllowedSign, string> AllowedSignsComboItems
        {
            get
            {
                if (_allowedSignsComboItems == null)
                {
                    _allowedSignsComboItems = new Dictionary<TransactionTypeAllowedSign, string>();
                    _allowedSignsComboItems.Add(TransactionTypeAllowedSign.PositiveAndNegative, Resources.ComboBoxes_AllowedSigns_Items_PositiveAndNegative);
                    _allowedSignsComboItems.Add(TransactionTypeAllowedSign.Positive, Resources.ComboBoxes_ClosingCodeResults_Items_Positive);
                    _allowedSignsComboItems.Add(TransactionTypeAllowedSign.Negative, Resources.ComboBoxes_ClosingCodeResults_Items_Negative);
                }

                return _allowedSignsComboItems;
            }
        }

        /// <summary>
        /// Two fixed entries keyed by TransactionTypeSeriesTreatment, labelled with resource
        /// strings from the IsFiscal combo group.
        /// </summary>
        private Dictionary<TransactionTypeSeriesTreatment, string> _seriesTreatmentsComboItems;
        public Dictionary<TransactionTypeSeriesTreatment, string> SeriesTreatmentsComboItems
        {
            get
            {
                if (_seriesTreatmentsComboItems == null)
                {
                    _seriesTreatmentsComboItems = new Dictionary<TransactionTypeSeriesTreatment, string>();
                    _seriesTreatmentsComboItems.Add(TransactionTypeSeriesTreatment.UnLoad, Resources.ComboBoxes_TransactionTypeIsFiscal_Items_UnLoad);
                    _seriesTreatmentsComboItems.Add(TransactionTypeSeriesTreatment.Load, Resources.ComboBoxes_TransactionTypeIsFiscal_Items_Load);
                }

                return _seriesTreatmentsComboItems;
            }
        }

        /// <summary>
        /// Holds the user's choice of transaction types that a linked product transaction may use;
        /// SaveAsync reads its SelectedIds.
        /// </summary>
        private TransactionTypesSelectionViewModel _linkedProductTransactionAvailableTransactionTypes;
        public TransactionTypesSelectionViewModel LinkedProductTransactionAvailableTransactionTypes
        {
            get
            {
                if (_linkedProductTransactionAvailableTransactionTypes == null)
                {
                    // The null is cast to List<int> so the call binds to the constructor parameter
                    // of that type; the selection therefore starts with no preselected IDs.
                    _linkedProductTransactionAvailableTransactionTypes = new TransactionTypesSelectionViewModel(Resources.Entities_TransactionTypes_Properties_LinkedProductTransactionRowAvailableTransactionTypes_Label, (List<int>)null);
                }

                return _linkedProductTransactionAvailableTransactionTypes;
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Passes the owning editable list and the entity model to the base class; SaveAsync later
        /// uses that list as SourceEditableListViewModel.
        /// </summary>
        public TransactionTypeAddViewModel(IEditableListViewModel<TransactionTypeModel, TransactionType> editableListViewModel, TransactionTypeModel entityModel) : base(editableListViewModel, entityModel) { }

        #endregion

        #region Methods

        /// <summary>
        /// Returns true when Model.Save returns a non-null result and false otherwise; the method
        /// contains no awaits, so all of its work runs synchronously on the caller.
        /// </summary>
        public override async Task<bool> SaveAsync()
        {
            // Selected IDs are stored as one ";"-separated string, for example IDs 3, 7 and 12
            // become "3;7;12"; an empty selection stores null instead of an empty string.
            Model.Entity.AvailableLinkedTransactionTypeIds = LinkedProductTransactionAvailableTransactionTypes.SelectedIds.Any() ? string.Join(";", LinkedProductTransactionAvailableTransactionTypes.SelectedIds) : null;

            var result = Model.Save(DbContext);

            if (result != null)
            {
                // The source list is re-filtered before the message is queued, so it shows the
                // saved transaction type.
                SourceEditableListViewModel.Filter();

                // Enqueue is marshalled through the window's dispatcher so the message is queued
                // on the UI thread whichever thread this method runs on.
                Window.Dispatcher.Invoke(() => { Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")); });
                return true;
            }

            // On failure the list is not refreshed; the error resource is requested with an empty
            // string as the second argument.
            Window.Dispatcher.Invoke(() => { Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "")); });
            return false;
        }

        /// <summary>
        /// Closes the dialog without saving anything and leaves the entity and its rule lists
        /// untouched.
        /// </summary>
        public override async Task CancelAsync()
        {
            // CloseDialog runs through the application's dispatcher, which invokes it on the UI
            // thread.
            Application.Current.Dispatcher.Invoke(() => { CloseDialog(); });

            await Task.CompletedTask;
        }

        #endregion
    }
}
