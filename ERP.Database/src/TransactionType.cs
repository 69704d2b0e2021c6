/*
 * Describes one kind of transaction as a flat record. It holds codes, descriptions, a counter, an
 * allowed sign, and many int ids and bool flags for numbering, invoicing, fiscal, reference and
 * linking settings. Each stored value goes through BaseEntity's SetProperty. The ComboBoxItem
 * properties at the end sit beside the int ids of the same name, such as InvoicingId and
 * InvoicingIdComboBoxItem, and are set independently of them. The constructor gives the
 * children-rule and pallet-rule collections empty instances, so rules can be added to a new type
 * right away.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// A transaction type: sign, counter, codes, accounting and invoicing rules, with its child and pallet rules.
    /// </summary>
    public class TransactionType : BaseEntity
    {
        /// <summary>
        /// AccountType and AccountTypeId are two separate ints, and setting one leaves the other
        /// unchanged. Only AccountTypeId has a ComboBoxItem companion below.
        /// </summary>
        private int _accountType;
        private int _accountTypeId;
        /// <summary>
        /// This field uses the TransactionTypeAllowedSign enum, so a new instance holds that enum's
        /// zero value until it is assigned.
        /// </summary>
        private TransactionTypeAllowedSign _allowedSign;
        /// <summary>
        /// This string holds ids of other transaction types. The class neither parses nor checks
        /// its contents, and it accepts null or empty.
        /// </summary>
        private string _availableLinkedTransactionTypeIds;
        private string _code;
        /// <summary>
        /// Counter (text) and CounterId (nullable int) are stored side by side with nothing keeping
        /// them in step. CounterGroup at the end is a third, separate string.
        /// </summary>
        private string _counter;
        private int? _counterId;
        /// <summary>
        /// DefaultDestinationId is nullable, so a type may have no default destination.
        /// </summary>
        private int? _defaultDestinationId;
        private string _description;
        /// <summary>
        /// DynaConnectInterface is held as plain text, and nothing in this class reads or validates
        /// it.
        /// </summary>
        private string _dynaConnectInterface;
        private string _externalCode;
        /// <summary>
        /// The non-nullable bool flags, such as InUse, start as false on a new instance, so every
        /// option is off until it is set.
        /// </summary>
        private bool _inUse;
        /// <summary>
        /// InvoicingId, IsFiscalId, IsManagementId, ReferenceId and TreatmentId are non-nullable
        /// ints that start at 0, and each has a ComboBoxItem property of matching name. IsFiscalId
        /// and IsManagementId are ints, not bools.
        /// </summary>
        private int _invoicingId;
        private bool _isAdvanceInvoiceDocument;
        private bool _isCreditNote;
        private int _isFiscalId;
        /// <summary>
        /// IsLinkedProductAvailable, IsLinkedProductTransactionRowAvailable and
        /// IsLinkedProductTransactionRowMandatory are independent bools. No setter clears a
        /// mandatory flag when the matching available flag is false, so this class accepts any
        /// combination.
        /// </summary>
        private bool _isLinkedProductTransactionRowAvailable;
        private int _isManagementId;
        /// <summary>
        /// IsProductionOrderReference and IsProductionOrderReferenceMandatory can also be set in
        /// any combination. IsReferenceMandatory stands apart from ReferenceId.
        /// </summary>
        private bool _isProductionOrderReference;
        private bool _isReturn;
        private bool _isStrongLink;
        private bool _isUdcHandled;
        /// <summary>
        /// PdfTemplateId is nullable, so a type may have no template id.
        /// </summary>
        private int? _pdfTemplateId;
        private int _referenceId;
        /// <summary>
        /// SeriesTreatment, SubcontractorTreatmentId and TrayAssemblyActionType are nullable.
        /// ThirdPartyTreatmentId and TreatmentId are plain ints that cannot be null.
        /// </summary>
        private int? _seriesTreatment;
        private bool _shouldBePrinted;
        private int? _subcontractorTreatmentId;
        private int _thirdPartyTreatmentId;
        private int? _trayAssemblyActionType;
        private int _treatmentId;
        /// <summary>
        /// ValueModeId is a non-nullable int that starts at 0 and has no ComboBoxItem companion.
        /// </summary>
        private int _valueModeId;
        private string _fiscalDescription;
        private bool _isLinkedProductAvailable;
        private bool _isLinkedProductTransactionRowMandatory;
        private bool _isProductionOrderReferenceMandatory;
        private bool _isReferenceMandatory;
        /// <summary>
        /// This flag starts as false like the other bools, and nothing in this class reads it.
        /// </summary>
        private bool _shouldWarnMissingPalletMovements;
        private string _counterGroup;

        /// <summary>
        /// Creates both rule collections empty so a new transaction type never starts with null
        /// lists. The public setters still allow them to be replaced.
        /// </summary>
        public TransactionType()
        {
            TransactionTypeChildrenRules = new ObservableCollection<TransactionTypeChildrenRule>();
            TransactionTypePalletRules = new ObservableCollection<TransactionTypePalletRule>();
        }

        public int AccountType
        {
            get { return _accountType; }
            set { SetProperty(ref _accountType, value); }
        }

        public int AccountTypeId
        {
            get { return _accountTypeId; }
            set { SetProperty(ref _accountTypeId, value); }
        }

        public TransactionTypeAllowedSign AllowedSign
        {
            get { return _allowedSign; }
            set { SetProperty(ref _allowedSign, value); }
        }

        public string AvailableLinkedTransactionTypeIds
        {
            get { return _availableLinkedTransactionTypeIds; }
            set { SetProperty(ref _availableLinkedTransactionTypeIds, value); }
        }

        public string Code
        {
            get { return _code; }
            set { SetProperty(ref _code, value); }
        }

        public string Counter
        {
            get { return _counter; }
            set { SetProperty(ref _counter, value); }
        }

        public int? CounterId
        {
            get { return _counterId; }
            set { SetProperty(ref _counterId, value); }
        }

        public int? DefaultDestinationId
        {
            get { return _defaultDestinationId; }
            set { SetProperty(ref _defaultDestinationId, value); }
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value); }
        }

        public string DynaConnectInterface
        {
            get { return _dynaConnectInterface; }
            set { SetProperty(ref _dynaConnectInterface, value); }
        }

        public string ExternalCode
        {
            get { return _externalCode; }
            set { SetProperty(ref _externalCode, value); }
        }

        public bool InUse
        {
            get { return _inUse; }
            set { SetProperty(ref _inUse, value); }
        }

        public int InvoicingId
        {
            get { return _invoicingId; }
            set { SetProperty(ref _invoicingId, value); }
        }

        public bool IsAdvanceInvoiceDocument
        {
            get { return _isAdvanceInvoiceDocument; }
            set { SetProperty(ref _isAdvanceInvoiceDocument, value); }
        }

        public bool IsCreditNote
        {
            get { return _isCreditNote; }
            set { SetProperty(ref _isCreditNote, value); }
        }

        public int IsFiscalId
        {
            get { return _isFiscalId; }
            set { SetProperty(ref _isFiscalId, value); }
        }

        public bool IsLinkedProductTransactionRowAvailable
        {
            get { return _isLinkedProductTransactionRowAvailable; }
            set { SetProperty(ref _isLinkedProductTransactionRowAvailable, value); }
        }

        public int IsManagementId
        {
            get { return _isManagementId; }
            set { SetProperty(ref _isManagementId, value); }
        }

        public bool IsProductionOrderReference
        {
            get { return _isProductionOrderReference; }
            set { SetProperty(ref _isProductionOrderReference, value); }
        }

        public bool IsReturn
        {
            get { return _isReturn; }
            set { SetProperty(ref _isReturn, value); }
        }

        public bool IsStrongLink
        {
            get { return _isStrongLink; }
            set { SetProperty(ref _isStrongLink, value); }
        }

        public bool IsUdcHandled
        {
            get { return _isUdcHandled; }
            set { SetProperty(ref _isUdcHandled, value); }
        }

        public int? PdfTemplateId
        {
            get { return _pdfTemplateId; }
            set { SetProperty(ref _pdfTemplateId, value); }
        }

        public int ReferenceId
        {
            get { return _referenceId; }
            set { SetProperty(ref _referenceId, value); }
        }

        public int? SeriesTreatment
        {
            get { return _seriesTreatment; }
            set { SetProperty(ref _seriesTreatment, value); }
        }

        public bool ShouldBePrinted
        {
            get { return _shouldBePrinted; }
            set { SetProperty(ref _shouldBePrinted, value); }
        }

        public int? SubcontractorTreatmentId
        {
            get { return _subcontractorTreatmentId; }
            set { SetProperty(ref _subcontractorTreatmentId, value); }
        }

        public int ThirdPartyTreatmentId
        {
            get { return _thirdPartyTreatmentId; }
            set { SetProperty(ref _thirdPartyTreatmentId, value); }
        }

        public int? TrayAssemblyActionType
        {
            get { return _trayAssemblyActionType; }
            set { SetProperty(ref _trayAssemblyActionType, value); }
        }

        public int TreatmentId
        {
            get { return _treatmentId; }
            set { SetProperty(ref _treatmentId, value); }
        }


        public int ValueModeId
        {
            get { return _valueModeId; }
            set { SetProperty(ref _valueModeId, value); }
        }

        public string FiscalDescription
        {
            get { return _fiscalDescription; }
            set { SetProperty(ref _fiscalDescription, value); }
        }

        public bool IsLinkedProductAvailable
        {
            get { return _isLinkedProductAvailable; }
            set { SetProperty(ref _isLinkedProductAvailable, value); }
        }

        public bool IsLinkedProductTransactionRowMandatory
        {
            get { return _isLinkedProductTransactionRowMandatory; }
            set { SetProperty(ref _isLinkedProductTransactionRowMandatory, value); }
        }

        public bool IsProductionOrderReferenceMandatory
        {
            get { return _isProductionOrderReferenceMandatory; }
            set { SetProperty(ref _isProductionOrderReferenceMandatory, value); }
        }

        public bool IsReferenceMandatory
        {
            get { return _isReferenceMandatory; }
            set { SetProperty(ref _isReferenceMandatory, value); }
        }

        public bool ShouldWarnMissingPalletMovements
        {
            get { return _shouldWarnMissingPalletMovements; }
            set { SetProperty(ref _shouldWarnMissingPalletMovements, value); }
        }

        public string CounterGroup
        {
            get { return _counterGroup; }
            set { SetProperty(ref _counterGroup, value); }
        }

        /// <summary>
        /// Adding to or removing from these collections raises ObservableCollection's
        /// CollectionChanged. Replacing a collection through its setter does not go through
        /// SetProperty.
        /// </summary>
        public virtual ObservableCollection<TransactionTypeChildrenRule> TransactionTypeChildrenRules { get; set; }
        public virtual ObservableCollection<TransactionTypePalletRule> TransactionTypePalletRules { get; set; }
        /// <summary>
        /// These ComboBoxItem objects are paired by name with the int ids above. They are virtual
        /// and set apart from the ids; for example, setting TreatmentId leaves
        /// TreatmentIdComboBoxItem as it was.
        /// </summary>
        public virtual ComboBoxItem AccountTypeIdComboBoxItem { get; set; }
        public virtual ComboBoxItem InvoicingIdComboBoxItem { get; set; }
        public virtual ComboBoxItem IsFiscalIdComboBoxItem { get; set; }
        public virtual ComboBoxItem IsManagementIdComboBoxItem { get; set; }
        public virtual ComboBoxItem ReferenceIdComboBoxItem { get; set; }
        public virtual ComboBoxItem TreatmentIdComboBoxItem { get; set; }
    }
}
