using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class TransactionType : BaseEntity
    {
        private int _accountType;
        private int _accountTypeId;
        private TransactionTypeAllowedSign _allowedSign;
        private string _availableLinkedTransactionTypeIds;
        private string _code;
        private string _counter;
        private int? _counterId;
        private int? _defaultDestinationId;
        private string _description;
        private string _dynaConnectInterface;
        private string _externalCode;
        private bool _inUse;
        private int _invoicingId;
        private bool _isAdvanceInvoiceDocument;
        private bool _isCreditNote;
        private int _isFiscalId;
        private bool _isLinkedProductTransactionRowAvailable;
        private int _isManagementId;
        private bool _isProductionOrderReference;
        private bool _isReturn;
        private bool _isStrongLink;
        private bool _isUdcHandled;
        private int? _pdfTemplateId;
        private int _referenceId;
        private int? _seriesTreatment;
        private bool _shouldBePrinted;
        private int? _subcontractorTreatmentId;
        private int _thirdPartyTreatmentId;
        private int? _trayAssemblyActionType;
        private int _treatmentId;
        private int _valueModeId;
        private string _fiscalDescription;
        private bool _isLinkedProductAvailable;
        private bool _isLinkedProductTransactionRowMandatory;
        private bool _isProductionOrderReferenceMandatory;
        private bool _isReferenceMandatory;
        private bool _shouldWarnMissingPalletMovements;
        private string _counterGroup;

        public TransactionType()
        {
            TransactionTypeChildrenRules = new ObservableCollection<TransactionTypeChildrenRule>();
            TransactionTypePalletRules = new ObservableCollection<TransactionTypePalletRule>();
        }

        public int AccountType
        {
            get { return _accountType; }
            set { SetProperty(ref _accountType, value, nameof(AccountType)); }
        }

        public int AccountTypeId
        {
            get { return _accountTypeId; }
            set { SetProperty(ref _accountTypeId, value, nameof(AccountTypeId)); }
        }

        public TransactionTypeAllowedSign AllowedSign
        {
            get { return _allowedSign; }
            set { SetProperty(ref _allowedSign, value, nameof(AllowedSign)); }
        }

        public string AvailableLinkedTransactionTypeIds
        {
            get { return _availableLinkedTransactionTypeIds; }
            set { SetProperty(ref _availableLinkedTransactionTypeIds, value, nameof(AvailableLinkedTransactionTypeIds)); }
        }

        public string Code
        {
            get { return _code; }
            set { SetProperty(ref _code, value, nameof(Code)); }
        }

        public string Counter
        {
            get { return _counter; }
            set { SetProperty(ref _counter, value, nameof(Counter)); }
        }

        public int? CounterId
        {
            get { return _counterId; }
            set { SetProperty(ref _counterId, value, nameof(CounterId)); }
        }

        public int? DefaultDestinationId
        {
            get { return _defaultDestinationId; }
            set { SetProperty(ref _defaultDestinationId, value, nameof(DefaultDestinationId)); }
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value, nameof(Description)); }
        }

        public string DynaConnectInterface
        {
            get { return _dynaConnectInterface; }
            set { SetProperty(ref _dynaConnectInterface, value, nameof(DynaConnectInterface)); }
        }

        public string ExternalCode
        {
            get { return _externalCode; }
            set { SetProperty(ref _externalCode, value, nameof(ExternalCode)); }
        }

        public bool InUse
        {
            get { return _inUse; }
            set { SetProperty(ref _inUse, value, nameof(InUse)); }
        }

        public int InvoicingId
        {
            get { return _invoicingId; }
            set { SetProperty(ref _invoicingId, value, nameof(InvoicingId)); }
        }

        public bool IsAdvanceInvoiceDocument
        {
            get { return _isAdvanceInvoiceDocument; }
            set { SetProperty(ref _isAdvanceInvoiceDocument, value, nameof(IsAdvanceInvoiceDocument)); }
        }

        public bool IsCreditNote
        {
            get { return _isCreditNote; }
            set { SetProperty(ref _isCreditNote, value, nameof(IsCreditNote)); }
        }

        public int IsFiscalId
        {
            get { return _isFiscalId; }
            set { SetProperty(ref _isFiscalId, value, nameof(IsFiscalId)); }
        }

        public bool IsLinkedProductTransactionRowAvailable
        {
            get { return _isLinkedProductTransactionRowAvailable; }
            set { SetProperty(ref _isLinkedProductTransactionRowAvailable, value, nameof(IsLinkedProductTransactionRowAvailable)); }
        }

        public int IsManagementId
        {
            get { return _isManagementId; }
            set { SetProperty(ref _isManagementId, value, nameof(IsManagementId)); }
        }

        public bool IsProductionOrderReference
        {
            get { return _isProductionOrderReference; }
            set { SetProperty(ref _isProductionOrderReference, value, nameof(IsProductionOrderReference)); }
        }

        public bool IsReturn
        {
            get { return _isReturn; }
            set { SetProperty(ref _isReturn, value, nameof(IsReturn)); }
        }

        public bool IsStrongLink
        {
            get { return _isStrongLink; }
            set { SetProperty(ref _isStrongLink, value, nameof(IsStrongLink)); }
        }

        public bool IsUdcHandled
        {
            get { return _isUdcHandled; }
            set { SetProperty(ref _isUdcHandled, value, nameof(IsUdcHandled)); }
        }

        public int? PdfTemplateId
        {
            get { return _pdfTemplateId; }
            set { SetProperty(ref _pdfTemplateId, value, nameof(PdfTemplateId)); }
        }

        public int ReferenceId
        {
            get { return _referenceId; }
            set { SetProperty(ref _referenceId, value, nameof(ReferenceId)); }
        }

        public int? SeriesTreatment
        {
            get { return _seriesTreatment; }
            set { SetProperty(ref _seriesTreatment, value, nameof(SeriesTreatment)); }
        }

        public bool ShouldBePrinted
        {
            get { return _shouldBePrinted; }
            set { SetProperty(ref _shouldBePrinted, value, nameof(ShouldBePrinted)); }
        }

        public int? SubcontractorTreatmentId
        {
            get { return _subcontractorTreatmentId; }
            set { SetProperty(ref _subcontractorTreatmentId, value, nameof(SubcontractorTreatmentId)); }
        }

        public int ThirdPartyTreatmentId
        {
            get { return _thirdPartyTreatmentId; }
            set { SetProperty(ref _thirdPartyTreatmentId, value, nameof(ThirdPartyTreatmentId)); }
        }

        public int? TrayAssemblyActionType
        {
            get { return _trayAssemblyActionType; }
            set { SetProperty(ref _trayAssemblyActionType, value, nameof(TrayAssemblyActionType)); }
        }

        public int TreatmentId
        {
            get { return _treatmentId; }
            set { SetProperty(ref _treatmentId, value, nameof(TreatmentId)); }
        }


        public int ValueModeId
        {
            get { return _valueModeId; }
            set { SetProperty(ref _valueModeId, value, nameof(ValueModeId)); }
        }

        public string FiscalDescription
        {
            get { return _fiscalDescription; }
            set { SetProperty(ref _fiscalDescription, value, nameof(FiscalDescription)); }
        }

        public bool IsLinkedProductAvailable
        {
            get { return _isLinkedProductAvailable; }
            set { SetProperty(ref _isLinkedProductAvailable, value, nameof(IsLinkedProductAvailable)); }
        }

        public bool IsLinkedProductTransactionRowMandatory
        {
            get { return _isLinkedProductTransactionRowMandatory; }
            set { SetProperty(ref _isLinkedProductTransactionRowMandatory, value, nameof(IsLinkedProductTransactionRowMandatory)); }
        }

        public bool IsProductionOrderReferenceMandatory
        {
            get { return _isProductionOrderReferenceMandatory; }
            set { SetProperty(ref _isProductionOrderReferenceMandatory, value, nameof(IsProductionOrderReferenceMandatory)); }
        }

        public bool IsReferenceMandatory
        {
            get { return _isReferenceMandatory; }
            set { SetProperty(ref _isReferenceMandatory, value, nameof(IsReferenceMandatory)); }
        }

        public bool ShouldWarnMissingPalletMovements
        {
            get { return _shouldWarnMissingPalletMovements; }
            set { SetProperty(ref _shouldWarnMissingPalletMovements, value, nameof(ShouldWarnMissingPalletMovements)); }
        }

        public string CounterGroup
        {
            get { return _counterGroup; }
            set { SetProperty(ref _counterGroup, value, nameof(CounterGroup)); }
        }

        public virtual ObservableCollection<TransactionTypeChildrenRule> TransactionTypeChildrenRules { get; set; }
        public virtual ObservableCollection<TransactionTypePalletRule> TransactionTypePalletRules { get; set; }
        public virtual ComboBoxItem AccountTypeIdComboBoxItem { get; set; }
        public virtual ComboBoxItem InvoicingIdComboBoxItem { get; set; }
        public virtual ComboBoxItem IsFiscalIdComboBoxItem { get; set; }
        public virtual ComboBoxItem IsManagementIdComboBoxItem { get; set; }
        public virtual ComboBoxItem ReferenceIdComboBoxItem { get; set; }
        public virtual ComboBoxItem TreatmentIdComboBoxItem { get; set; }
    }
}
