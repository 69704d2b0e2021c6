/*
 * Backs the edit screen for a single transaction type. The constructor loads the entity, with its
 * pallet and children rule collections, into the view model's own DbContext. The properties then
 * feed the screen's combo boxes and nested lists. Every combo dictionary and nested view model is
 * built on first read and cached in its backing field for the life of the instance, so later
 * database changes are not seen until a new instance is created. Most combo lists come from
 * ComboBoxItem rows grouped by a ComboBox description, with labels resolved through the
 * application resources; a few are fixed lists of enum or code values. SaveAsync writes the
 * selected linked transaction type ids back to the entity as a semicolon-separated string before
 * saving. DeleteCommandAction refuses deletion while any non-deleted product transaction still
 * uses the type.
 */
namespace ERP.Core.ViewModels
{
    using ERP.Core.Interfaces.ViewModels.Lists;
    using ERP.Core.Models;
    using ERP.Database;
    using static ERP.Domain.DatabaseContextManager;
    using ERP.Domain.Helpers;
    using ERP.Domain.Utilities;
    using System;
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Linq;

    /// <summary>
    /// Classe de lógica de negócio da tela Edição do Tipo de Transação.
    /// </summary>
    public class TransactionTypeEditViewModel : BaseEditViewModel<TransactionTypeModel, TransactionType>
    {
        /// <summary>
        /// Built lazily by its property from the entity's TransactionTypePalletRules collection;
        /// null until that property is first read.
        /// </summary>
        private TransactionTypePalletRulesInnerEditableListViewModel _transactionTypePalletRulesInnerEditableListViewModel;

        /// <summary>
        /// Built lazily from the entity's TransactionTypeChildrenRules collection, in the same way
        /// as the pallet rules list.
        /// </summary>
        private TransactionTypeChildrenRulesInnerEditableListViewModel _transactionTypeChildrenRulesInnerEditableListViewModel;

        /// <summary>
        /// Cache for the tray assembly action combo. Once read while tray assembly is inactive, it
        /// stays an empty dictionary rather than null.
        /// </summary>
        private Dictionary<int, string> _trayAssemblyActionTypesComboItems;

        private Dictionary<FiscalDateRuleMode, string> _fiscalDateRuleModeComboItems;

        /// <summary>
        /// This and the following int-keyed caches map a row Id to its display label, and each is
        /// filled once from the database by its property.
        /// </summary>
        private Dictionary<int, string> _accountTypesComboItems;

        private Dictionary<int, string> _invoicingComboItems;

        private Dictionary<int, string> _treatmentsComboItems;

        private Dictionary<int, string> _isFiscalComboItems;

        private Dictionary<int, string> _isManagementComboItems;

        private Dictionary<int, string> _subcontractorTreatmentsComboItems;

        private Dictionary<int, string> _thirdPartyTreatmentsComboItems;

        private Dictionary<int, string> _valueTypesComboItems;

        private Dictionary<int, string> _countersComboItems;

        private Dictionary<int, string> _pdfTemplatesComboItems;

        private Dictionary<int, string> _referencesComboItems;

        private Dictionary<TransactionTypeAllowedSign, string> _allowedSignsComboItems;

        private Dictionary<TransactionTypeSeriesTreatment, string> _seriesTreatmentsComboItems;

        /// <summary>
        /// Cache for the linked transaction type selector. SaveAsync reads its SelectedIds, so that
        /// call creates the selector if the screen never did.
        /// </summary>
        private TransactionTypesSelectionViewModel _linkedProductTransactionAvailableTransactionTypes;

        /// <summary>
        /// Propriedade que obtém a lista editável das regras do Tratamento Pallet.
        /// </summary>
        public TransactionTypePalletRulesInnerEditableListViewModel TransactionTypePalletRulesInnerEditableListViewModel
        {
            get
            {
                if (_transactionTypePalletRulesInnerEditableListViewModel == null)
                {
                    // Passes the entity's own collection and this view model's DbContext, so the
                    // nested list works on the same collection and context that SaveAsync later
                    // passes to Model.Save.
                    _transactionTypePalletRulesInnerEditableListViewModel = new TransactionTypePalletRulesInnerEditableListViewModel(this.Model.Entity.TransactionTypePalletRules, this.DbContext);
                }

                return _transactionTypePalletRulesInnerEditableListViewModel;
            }
        }

        /// <summary>
        /// Propriedade que obtém a lista editável das regras dos Elementos filhos.
        /// </summary>
        public TransactionTypeChildrenRulesInnerEditableListViewModel TransactionTypeChildrenRulesInnerEditableListViewModel
        {
            get
            {
                if (_transactionTypeChildrenRulesInnerEditableListViewModel == null)
                {
                    // Same pattern as the pallet rules list: the collection was loaded through the
                    // constructor's relations list, and this view model's DbContext is shared.
                    _transactionTypeChildrenRulesInnerEditableListViewModel = new TransactionTypeChildrenRulesInnerEditableListViewModel(this.Model.Entity.TransactionTypeChildrenRules, this.DbContext);
                }

                return _transactionTypeChildrenRulesInnerEditableListViewModel;
            }
        }

        /// <summary>
        /// Propriedade que obtém o item combo da coleção do Tipo de acção de montagem de bandeja.
        /// </summary>
        public Dictionary<int, string> TrayAssemblyActionTypesComboItems
        {
            get
            {
                if (_trayAssemblyActionTypesComboItems == null)
                {
                    _trayAssemblyActionTypesComboItems = new Dictionary<int, string>();

                    // When tray assembly is inactive nothing is added, and the empty dictionary is
                    // cached so the helper is not asked again.
                    if (TrayAssemblyHelper.IsActive)
                    {
                        // The keys are action type codes. When IsTrayAssembly is true the combo
                        // offers codes 5, 2, 4 and 6; otherwise it offers 1, 0, 2, 3, 4 and 7, so
                        // codes 2 and 4 appear in both sets. Adding the same code twice within one
                        // branch would make Dictionary.Add throw.
                        if (TrayAssemblyHelper.IsTrayAssembly)
                        {
                            _trayAssemblyActionTypesComboItems.Add(5, Properties.Resources.TrayAssemblyActionTypes_TrayAssemblyInbound);
                            _trayAssemblyActionTypesComboItems.Add(2, Properties.Resources.TrayAssemblyActionTypes_TrayAssemblyOutbound);
                            _trayAssemblyActionTypesComboItems.Add(4, Properties.Resources.TrayAssemblyActionTypes_TrayAssemblyConsumption);
                            _trayAssemblyActionTypesComboItems.Add(6, Properties.Resources.TrayAssemblyActionTypes_TrayAssemblyPurchaseFromInvoiceCustomer);
                        }
                        else
                        {
                            _trayAssemblyActionTypesComboItems.Add(1, Properties.Resources.TrayAssemblyActionTypes_InFromTrayAssembly);
                            _trayAssemblyActionTypesComboItems.Add(0, Properties.Resources.TrayAssemblyActionTypes_OffToTrayAssembly);
                            _trayAssemblyActionTypesComboItems.Add(2, Properties.Resources.TrayAssemblyActionTypes_TrayAssemblyOutbound);
                            _trayAssemblyActionTypesComboItems.Add(3, Properties.Resources.TrayAssemblyActionTypes_TrayAssemblyInvoicedOutbound);
                            _trayAssemblyActionTypesComboItems.Add(4, Properties.Resources.TrayAssemblyActionTypes_TrayAssemblyConsumption);
                            _trayAssemblyActionTypesComboItems.Add(7, Properties.Resources.TrayAssemblyActionTypes_SaleToTrayAssembly);
                        }
                    }
                }

                return _trayAssemblyActionTypesComboItems;
            }
        }

        /// <summary>
        /// Propriedade que obtém o item combo da coleção do Modo da regra da data fiscal.
        /// </summary>
        public Dictionary<FiscalDateRuleMode, string> FiscalDateRuleModeComboItems
        {
            get
            {
                if (_fiscalDateRuleModeComboItems == null)
                {
                    _fiscalDateRuleModeComboItems = new Dictionary<FiscalDateRuleMode, string>();
                    _fiscalDateRuleModeComboItems.Add(FiscalDateRuleMode.DocumentDate, Properties.Resources.Entities_ProductTransaction_Properties_DocumentDate_Label);
                    // The second option's label joins the issue date label and the transport date
                    // label with " / ", naming the two dates that the IssueDateOrTransportDate
                    // value refers to.
                    _fiscalDateRuleModeComboItems.Add(FiscalDateRuleMode.IssueDateOrTransportDate, Properties.Resources.Entities_ProductTransaction_Properties_IssueDate_Label + " / " + Properties.Resources.ShippedReport_Properties_TransportDateTime_Label);
                }

                return _fiscalDateRuleModeComboItems;
            }
        }

        /// <summary>
        /// Propriedade que obtém o item combo da coleção do Tipo de conta.
        /// </summary>
        public Dictionary<int, string> AccountTypesComboItems
        {
            get
            {
                if (_accountTypesComboItems == null)
                {
                    // The model is disposed as soon as the block ends, so the query must be fully
                    // materialised inside it, which ToDictionary does.
                    using (var model = new ComboBoxItemModel())
                    {
                        // Selects non-deleted ComboBoxItem rows whose parent ComboBox has the
                        // description TransactionTypeAccountTypes, and requests the ComboBox
                        // relation that the filter reads. Each Id maps to the resource text for
                        // its NameResourceKey, with the row's Name passed alongside. ToDictionary
                        // throws if two rows share an Id.
                        _accountTypesComboItems = model.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "TransactionTypeAccountTypes", new List<string>() { "ComboBox" }).ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey, x.Name));
                    }
                }

                return _accountTypesComboItems;
            }
        }

        /// <summary>
        /// Propriedade que obtém o item combo da coleção do Tipo de Faturação.
        /// </summary>
        public Dictionary<int, string> InvoicingComboItems
        {
            get
            {
                if (_invoicingComboItems == null)
                {
                    using (var model = new ComboBoxItemModel())
                    {
                        // Same query shape as AccountTypesComboItems, filtered on the
                        // TransactionTypeInvoicings group.
                        _invoicingComboItems = model.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "TransactionTypeInvoicings", new List<string>() { "ComboBox" }).ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey, x.Name));
                    }
                }

                return _invoicingComboItems;
            }
        }

        /// <summary>
        /// Propriedade que obtém o item combo da coleção do Tipo Armazenagem.
        /// </summary>
        public Dictionary<int, string> TreatmentsComboItems
        {
            get
            {
                if (_treatmentsComboItems == null)
                {
                    using (var model = new ComboBoxItemModel())
                    {
                        // Same query shape, filtered on the TransactionTypeTreatments group.
                        _treatmentsComboItems = model.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "TransactionTypeTreatments", new List<string>() { "ComboBox" }).ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey, x.Name));
                    }
                }

                return _treatmentsComboItems;
            }
        }

        /// <summary>
        /// Propriedade que obtém o item combo da coleção do Tipo de fiscalidade.
        /// </summary>
        public Dictionary<int, string> IsFiscalComboItems
        {
            get
            {
                if (_isFiscalComboItems == null)
                {
                    using (var model = new ComboBoxItemModel())
                    {
                        // Same query shape, filtered on the TransactionTypeIsFiscal group.
                        _isFiscalComboItems = model.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "TransactionTypeIsFiscal", new List<string>() { "ComboBox" }).ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey, x.Name));
                    }
                }

                return _isFiscalComboItems;
            }
        }

        /// <summary>
        /// Propriedade que obtém o item combo da coleção do Tipo de gestão.
        /// </summary>
        public Dictionary<int, string> IsManagementComboItems
        {
            get
            {
                if (_isManagementComboItems == null)
                {
                    using (var model = new ComboBoxItemModel())
                    {
                        // Same query shape, filtered on the TransactionTypeIsManagement group.
                        _isManagementComboItems = model.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "TransactionTypeIsManagement", new List<string>() { "ComboBox" }).ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey, x.Name));
                    }
                }

                return _isManagementComboItems;
            }
        }

        /// <summary>
        /// Propriedade que obtém o item combo da coleção Movimento de subcontratação.
        /// </summary>
        public Dictionary<int, string> SubcontractorTreatmentsComboItems
        {
            get
            {
                if (_subcontractorTreatmentsComboItems == null)
                {
                    using (var model = new ComboBoxItemModel())
                    {
                        // Same query shape, filtered on the TransactionTypeSubcontractorTreatments
                        // group.
                        _subcontractorTreatmentsComboItems = model.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "TransactionTypeSubcontractorTreatments", new List<string>() { "ComboBox" }).ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey, x.Name));
                    }
                }

                return _subcontractorTreatmentsComboItems;
            }
        }

        /// <summary>
        /// Propriedade que obtém o item combo da coleção Movimento de terceiros.
        /// </summary>
        public Dictionary<int, string> ThirdPartyTreatmentsComboItems
        {
            get
            {
                if (_thirdPartyTreatmentsComboItems == null)
                {
                    using (var model = new ComboBoxItemModel())
                    {
                        // Same query shape, filtered on the TransactionTypeThirdPartyTreatments
                        // group.
                        _thirdPartyTreatmentsComboItems = model.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "TransactionTypeThirdPartyTreatments", new List<string>() { "ComboBox" }).ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey, x.Name));
                    }
                }

                return _thirdPartyTreatmentsComboItems;
            }
        }

        /// <summary>
        /// Propriedade que obtém o item combo da coleção do Tipo de Avaliação.
        /// </summary>
        public Dictionary<int, string> ValueTypesComboItems
        {
            get
            {
                if (_valueTypesComboItems == null)
                {
                    using (var model = new ComboBoxItemModel())
                    {
                        // Same query shape, filtered on the group named exactly
                        // TransactionTypesValueTypes, with "Types" in the plural.
                        _valueTypesComboItems = model.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "TransactionTypesValueTypes", new List<string>() { "ComboBox" }).ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey, x.Name));
                    }
                }

                return _valueTypesComboItems;
            }
        }

        /// <summary>
        /// Propriedade que obtém o item combo da coleção de Séries.
        /// </summary>
        public Dictionary<int, string> CountersComboItems
        {
            get
            {
                if (_countersComboItems == null)
                {
                    using (var model = new CounterModel())
                    {
                        // Counters come from CounterModel rather than ComboBoxItem. They are keyed
                        // by Id and labelled with their plain Description, with no resource
                        // lookup.
                        _countersComboItems = model.GetEntities(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Description);
                    }
                }

                return _countersComboItems;
            }
        }

        /// <summary>
        /// Propriedade que obtém o item combo da coleção de Modelos de PDF.
        /// </summary>
        public Dictionary<int, string> PdfTemplatesComboItems
        {
            get
            {
                if (_pdfTemplatesComboItems == null)
                {
                    using (var model = new PdfTemplateModel())
                    {
                        // Offers only templates whose Table relation has the EntityName
                        // ProductTransaction, and requests Table so the filter can read it. Labels
                        // are the template Name.
                        _pdfTemplatesComboItems = model.GetEntities(x => !x.IsDeleted && x.Table.EntityName == "ProductTransaction", new List<string>() { "Table" }).ToDictionary(x => x.Id, x => x.Name);
                    }
                }

                return _pdfTemplatesComboItems;
            }
        }

        /// <summary>
        /// Propriedade que obtém o item combo da coleção de referências.
        /// </summary>
        public Dictionary<int, string> ReferencesComboItems
        {
            get
            {
                if (_referencesComboItems == null)
                {
                    using (var model = new ComboBoxItemModel())
                    {
                        // Same grouping query on TransactionTypeReferences; here GetByKey receives
                        // only the NameResourceKey.
                        _referencesComboItems = model.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "TransactionTypeReferences", new List<string>() { "ComboBox" }).ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey));
                    }
                }

                return _referencesComboItems;
            }
        }

        /// <summary>
        /// Obtém a coleção de itens do combobox de sinais permitidos.
        /// </summary>
        public Dictionary<TransactionTypeAllowedSign, string> AllowedSignsComboItems
        {
            get
            {
                if (_allowedSignsComboItems == null)
                {
                    _allowedSignsComboItems = new Dictionary<TransactionTypeAllowedSign, string>();
                    // Three fixed options: both signs, positive only and negative only. The
                    // positive and negative labels reuse the closing code result resources.
                    _allowedSignsComboItems.Add(TransactionTypeAllowedSign.Both, Properties.Resources.ComboBoxes_AllowedSigns_Items_PositiveAndNegative);
                    _allowedSignsComboItems.Add(TransactionTypeAllowedSign.Positive, Properties.Resources.ComboBoxes_ClosingCodeResults_Items_Positive);
                    _allowedSignsComboItems.Add(TransactionTypeAllowedSign.Negative, Properties.Resources.ComboBoxes_ClosingCodeResults_Items_Negative);
                }

                return _allowedSignsComboItems;
            }
        }

        /// <summary>
        /// Obtém a coleção de itens do combobox de tratamento da série.
        /// </summary>
        public Dictionary<TransactionTypeSeriesTreatment, string> SeriesTreatmentsComboItems
        {
            get
            {
                if (_seriesTreatmentsComboItems == null)
                {
                    _seriesTreatmentsComboItems = new Dictionary<TransactionTypeSeriesTreatment, string>();
                    // Two fixed options for the series treatment, labelled with the IsFiscal
                    // combo's Unload and Load resources.
                    _seriesTreatmentsComboItems.Add(TransactionTypeSeriesTreatment.UnLoad, Properties.Resources.ComboBoxes_TransactionTypeIsFiscal_Items_UnLoad);
                    _seriesTreatmentsComboItems.Add(TransactionTypeSeriesTreatment.Load, Properties.Resources.ComboBoxes_TransactionTypeIsFiscal_Items_Load);
                }

                return _seriesTreatmentsComboItems;
            }
        }

        /// <summary>
        /// Obtém um valor indicador se a instância de Tipos foi utilizado nas regras de Estado de encomenda.
        /// </summary>
        public bool IsUsedInOrderStatusDefaultTransactionTypeCode
        {
            get
            {
                // Not cached: it is recomputed from DRUtils on every read, so a change to the
                // configured code is seen at once.
                var customerOrderPurchaseOrderStatusTransactionTypeCode = DRUtils.OrderStatusDefaultTransactionTypeCode;
                // Example: a configured code "A1" and an entity Code "A1" give true. A null or
                // empty configured code gives false, even when the entity Code is also empty.
                var isUsedInOrderStatusDefaultTransactionTypeCode = !string.IsNullOrEmpty(customerOrderPurchaseOrderStatusTransactionTypeCode) && customerOrderPurchaseOrderStatusTransactionTypeCode == this.Model.Entity.Code;

                return isUsedInOrderStatusDefaultTransactionTypeCode;
            }
        }

        /// <summary>
        /// Obtém um valor indicador se a instância de Tipos foi utilizado nas regras de Estado de encomenda.
        /// </summary>
        public bool IsUsedInOrderStatusLoadTransactionTypeCode
        {
            get
            {
                // Same comparison as above, made against the load transaction type code setting.
                var customerOrderPurchaseOrderStatusTransactionTypeCode = DRUtils.OrderStatusLoadTransactionTypeCode;
                var isUsedInOrderStatusLoadTransactionTypeCode = !string.IsNullOrEmpty(customerOrderPurchaseOrderStatusTransactionTypeCode) && customerOrderPurchaseOrderStatusTransactionTypeCode == this.Model.Entity.Code;

                return isUsedInOrderStatusLoadTransactionTypeCode;
            }
        }

        /// <summary>
        /// Obtém um valor indicador se a instância de Tipos foi utilizado nas regras de Estado de encomenda.
        /// </summary>
        public bool IsUsedInOrderStatusUnloadTransactionTypeCode
        {
            get
            {
                var customerOrderPurchaseOrderStatusTransactionTypeCode = DRUtils.OrderStatusDefaultTransactionTypeCode;
                var isUsedInOrderStatusDefaultTransactionTypeCode = !string.IsNullOrEmpty(customerOrderPurchaseOrderStatusTransactionTypeCode) && customerOrderPurchaseOrderStatusTransactionTypeCode == this.Model.Entity.Code;

                return isUsedInOrderStatusDefaultTransactionTypeCode;
            }
        }

        /// <summary>
        /// Propriedade que obtém o viewModel do componente TransactionTypesSelectionViewModel que mostra os tipos de transações disponíveis associadas às ligações.
        /// </summary>
        public TransactionTypesSelectionViewModel LinkedProductTransactionAvailableTransactionTypes
        {
            get
            {
                if (_linkedProductTransactionAvailableTransactionTypes == null)
                {
                    var selectedTransactionTypes = new List<Int32>();
                    // A null id string leaves the initial selection empty.
                    if (this.Model.Entity.AvailableLinkedTransactionTypeIds != null)
                    {
                        // Splits the stored string on ';' and parses each piece, so "3;7;12"
                        // becomes [3, 7, 12]. int.Parse throws on any empty or non-numeric piece,
                        // such as one left by a trailing ';' or by an empty string. SaveAsync
                        // writes null instead of an empty string when nothing is selected.
                        selectedTransactionTypes = this.Model.Entity.AvailableLinkedTransactionTypeIds.Split(';').Select(x => int.Parse(x)).ToList();
                    }

                    // The selector receives a resource label and the parsed ids as its initial
                    // selection.
                    _linkedProductTransactionAvailableTransactionTypes = new TransactionTypesSelectionViewModel(Properties.Resources.Entities_TransactionTypes_Properties_LinkedProductTransactionRowAvailableTransactionTypes_Label, selectedTransactionTypes);
                }

                return _linkedProductTransactionAvailableTransactionTypes;
            }
        }

        /// <summary>
        /// Construtor da classe.
        /// </summary>
        public TransactionTypeEditViewModel(IEditableListViewModel<TransactionTypeModel, TransactionType> editableListViewModel, int transactionTypeId)
            : base(editableListViewModel, transactionTypeId, null)
        {
            // These relations are loaded with the entity so that the two nested rule lists can be
            // built from its collections.
            var relations = new List<string>() { "TransactionTypeChildrenRules", "TransactionTypePalletRules" };
            // The model is created on this view model's DbContext, the same context used by the
            // nested lists and by SaveAsync.
            Model = new TransactionTypeModel(transactionTypeId, this.DbContext, relations);

            // Called after Model is assigned, so any initialization that reads the entity finds it
            // already loaded.
            InitializeViewModel();
        }

        /// <summary>
        /// Método que grava os dados, utilizada na tecla F9.
        /// </summary>
        public override async System.Threading.Tasks.Task<bool> SaveAsync()
        {
            // Writes the selection back in the form the selector property parses, for example [3,
            // 7, 12] becomes "3;7;12", and writes null when nothing is selected. Reading the
            // property here creates the selector from the stored ids if it was never shown.
            this.Model.Entity.AvailableLinkedTransactionTypeIds = LinkedProductTransactionAvailableTransactionTypes.SelectedIds.Any() ? string.Join(";", LinkedProductTransactionAvailableTransactionTypes.SelectedIds) : null;
            // Model.Save returns the saved entity or null, and null is treated as failure.
            var entity = this.Model.Save(this.DbContext);

            if (entity != null)
            {
                // Refreshes the list this editor was opened from so that it shows the saved
                // values.
                this.SourceEditableListViewModel.Filter();
                // The snackbar message is queued through the window's Dispatcher, so it runs on
                // the UI thread whichever thread calls SaveAsync.
                this.Window.Dispatcher.Invoke(() => { this.Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")); });
                return true;
            }

            // On failure the source list is not refreshed, and false tells the caller that the
            // save did not happen.
            this.Window.Dispatcher.Invoke(() => { this.Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", string.Empty)); });
            return false;
        }

        /// <summary>
        /// Método que sai da janela, utilizada na tecla Esc.
        /// </summary>
        public override async System.Threading.Tasks.Task CancelAsync()
        {
            // Closes the dialog on the application's UI thread without saving.
            System.Windows.Application.Current.Dispatcher.Invoke(() => { this.CloseDialog(); });
        }

        /// <summary>
        /// Reescrevemos o método da classe base que nos indica se o elemento apresentado em detalhe pode ser eliminado.
        /// </summary>
        /// <returns>Booleano a indicar se elemento pode ser eliminado.</returns>
        public override bool CanDelete()
        {
            // Defers entirely to the base rule. The check for product transactions that use this
            // type happens later, in DeleteCommandAction.
            return base.CanDelete();
        }

        /// <summary>
        /// Método que efectua a remoção do registo, utilizada no CRUD.
        /// </summary>
        public override async void DeleteCommandAction()
        {
            // BeforeDelete returning false cancels the delete before any database work.
            if (this.BeforeDelete() == false)
            {
                return;
            }

            // The usage check runs on a new context opened with the selected connection string, so
            // it queries the database rather than the entities tracked by this view model's
            // DbContext.
            using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                // Any non-deleted product transaction pointing at this type's Id blocks deletion;
                // soft-deleted ones do not.
                if (await dbContext.ProductTransactions.AnyAsync(x => x.TransactionTypeId == this.Model.Entity.Id && !x.IsDeleted))
                {
                    // Shows an error notification and returns, leaving the entity and the window
                    // untouched.
                    Domain.Components.NotificationAlert.NotificationAlertManager.Send(Properties.Resources.Default_Messages_Warning_Label, App.Resources.GetByKey("Validator.ValidationRules.Custom.ProductTransactions.ProductTransactionsFound"), Notification.Wpf.NotificationType.Error, string.Empty);
                    return;
                }
            }

            // Deletion, closing the window and AfterDelete run in this order, and only after both
            // checks pass.
            this.Delete();
            this.Window.Close();
            this.AfterDelete();
        }
    }
}
