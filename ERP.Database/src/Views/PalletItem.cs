/*
 * Carries one pallet's data as a flat set of get/set properties: identifiers with the matching
 * codes and descriptions of product, product group, deposit and location, inbound and outbound
 * documents and holders, production order, certification, quarantine and quality control. Every
 * setter only stores its value, with no checks or side effects. The constructor creates two
 * additional-field collections. The first read of each dictionary property turns its collection
 * into a key/value dictionary and caches it. The two Purge methods then add blank entries to those
 * cached dictionaries. Two export properties turn the printed and downloaded flags into localised
 * yes/no text.
 */
namespace ERP.Database.Views
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Linq;

    public class PalletItem : BaseViewItem
    {
        /// <summary>
        /// Each field from here to _realWeight backs one property below that returns and stores it
        /// unchanged. Non-nullable ones such as _productId, _depositId, _salesAgentId and
        /// _decimalsNumber read 0, or false for the flags, until assigned. Only the nullable ones
        /// can show that a value was never set.
        /// </summary>
        private int _id;
        private int? _inboundProductTransactionRowId;
        private int? _inbounProductTransactionId;
        private int? _outboundProductTransactionRowId;
        private int? _outboundProductTransactionId;
        private int _productId;
        private int _productGroupId;
        private int? _productionOrderRowId;
        private int? _productionOrderId;
        private int? _certificationId;
        private int _depositId;
        private int _depositLocationId;
        private int? _inboundSupplierId;
        private int? _inboundMachineId;
        private int? _inboundCustomerId;
        private int? _inboundDepositId;
        private int? _outboundSupplierId;
        private int? _outboundCustomerId;
        private int? _outboundMachineId;
        private int? _outboundDepoositId;
        private int? _paperTypeId;
        private string _sscc;
        private string _barcode;
        private string _inboundDocumentNumber;
        private DateTime? _inboundDocumentDate;
        private string _outboundDocumentNumber;
        private DateTime? _outboundDocumentDate;
        private string _inboundHolderName;
        private string _inboundHolderCode;
        private string _outboundHolderName;
        private string _outboundHolderCode;
        private string _productCode;
        private string _productExternalCode;
        private string _productDescription1;
        private string _productDescription2;
        private string _productDescription3;
        private string _productGroupCode;
        private string _productGroupDescription;
        private string _paperTypeCode;
        private string _paperTypeDescription;
        private string _depositCode;
        private string _depositDescription;
        private string _depositLocationCode;
        private string _depositLocationDescription;
        private decimal _quantity;
        private bool _hasBeenPrinted;
        private bool _hasBeenDownloaded;
        private decimal? _linearMeters;
        private int? _daysInStock;
        private int? _productionOrderRowJobNumber;
        private int? _productionOrderRowRowNumber;
        private string _productionOrderDocumentNumber;
        private string _formattedProductionOrderDocumentNumber;
        private string _externalReference;
        private string _certificationDescription;
        private string _declarationDescription;
        private string _palletType;
        private string _customerCode;
        private string _customerName1;
        private int _palletSequence;
        private int? _productionCustomerId;
        private bool _isSuspended;
        private string _productCustomerReference;
        private int? _cQControlId;
        private string _cQControlName;
        private string _cQControlNameResourceKey;
        private int _salesAgentId;
        private string _salesAgentDescription;
        private int? _businessUnitId;
        private string _businessUnitDescription;
        private decimal? _palletM2;
        private int _decimalsNumber;
        private string _fatherPalletSscc;
        private DateTime? _expirationDate;
        private string _productDepositLocationCode;
        private DateTime? _productionDateTime;
        private DateTime? _confirmationDateTime;
        private bool _isInTemporaryDeposit;
        private int? _quarantineGroupId;
        private int? _quarantineTypeId;
        private string _quarantineGroupNameResourceKey;
        private string _quarantineTypeNameResourceKey;
        private string _quarantineTypeName;
        private string _quarantineGroupName;
        private bool _isExternalLabelPrinting;
        private decimal? _realWeight;
        /// <summary>
        /// Cache for FinishedPalletQualityAdditionalFields. It stays null until that property is
        /// first read and nothing resets it afterwards, so later edits to
        /// FinishedPalletAdditionalFieldsItem never reach it.
        /// </summary>
        private Dictionary<string, string> _finishedPalletQualityAdditionalFields;
        /// <summary>
        /// Cache for PalletQualityAdditionalFields, with the same null-until-first-read rule as the
        /// field above.
        /// </summary>
        private Dictionary<string, string> _palletQualityAdditionalFields;

        /// <summary>
        /// Creates both additional-field collections empty so the two dictionary getters always
        /// have a source; a null source would make ToDictionary throw ArgumentNullException on the
        /// first read. If a dictionary is read while its collection is still empty, an empty
        /// dictionary is cached, and items added to the collection later are not picked up.
        /// </summary>
        public PalletItem()
        {
            FinishedPalletAdditionalFieldsItem = new System.Collections.ObjectModel.ObservableCollection<FinishedPalletAdditionalFieldsItem>();
            PalletQualityControlAdditionalFieldItems = new System.Collections.ObjectModel.ObservableCollection<PalletQualityControlAdditionalFieldItem>();
        }

        /// <summary>
        /// Overrides the Id declared by BaseViewItem and keeps the value in this class's own _id
        /// field.
        /// </summary>
        public override int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public int? InboundProductTransactionRowId
        {
            get { return _inboundProductTransactionRowId; }
            set { _inboundProductTransactionRowId = value; }
        }

        public int? InbounProductTransactionId
        {
            get { return _inbounProductTransactionId; }
            set { _inbounProductTransactionId = value; }
        }

        public int? OutboundProductTransactionRowId
        {
            get { return _outboundProductTransactionRowId; }
            set { _outboundProductTransactionRowId = value; }
        }

        public int? OutboundProductTransactionId
        {
            get { return _outboundProductTransactionId; }
            set { _outboundProductTransactionId = value; }
        }

        public int ProductId
        {
            get { return _productId; }
            set { _productId = value; }
        }

        public int ProductGroupId
        {
            get { return _productGroupId; }
            set { _productGroupId = value; }
        }

        public int? ProductionOrderRowId
        {
            get { return _productionOrderRowId; }
            set { _productionOrderRowId = value; }
        }

        public int? ProductionOrderId
        {
            get { return _productionOrderId; }
            set { _productionOrderId = value; }
        }

        public int? CertificationId
        {
            get { return _certificationId; }
            set { _certificationId = value; }
        }

        public int DepositId
        {
            get { return _depositId; }
            set { _depositId = value; }
        }

        public int DepositLocationId
        {
            get { return _depositLocationId; }
            set { _depositLocationId = value; }
        }

        public int? InboundSupplierId
        {
            get { return _inboundSupplierId; }
            set { _inboundSupplierId = value; }
        }

        public int? InboundMachineId
        {
            get { return _inboundMachineId; }
            set { _inboundMachineId = value; }
        }

        public int? InboundCustomerId
        {
            get { return _inboundCustomerId; }
            set { _inboundCustomerId = value; }
        }

        public int? InboundDepositId
        {
            get { return _inboundDepositId; }
            set { _inboundDepositId = value; }
        }

        public int? OutboundSupplierId
        {
            get { return _outboundSupplierId; }
            set { _outboundSupplierId = value; }
        }

        public int? OutboundCustomerId
        {
            get { return _outboundCustomerId; }
            set { _outboundCustomerId = value; }
        }

        public int? OutboundMachineId
        {
            get { return _outboundMachineId; }
            set { _outboundMachineId = value; }
        }

        public int? OutboundDepoositId
        {
            get { return _outboundDepoositId; }
            set { _outboundDepoositId = value; }
        }

        public int? PaperTypeId
        {
            get { return _paperTypeId; }
            set { _paperTypeId = value; }
        }

        public string Sscc
        {
            get { return _sscc; }
            set { _sscc = value; }
        }

        public string Barcode
        {
            get { return _barcode; }
            set { _barcode = value; }
        }

        public string InboundDocumentNumber
        {
            get { return _inboundDocumentNumber; }
            set { _inboundDocumentNumber = value; }
        }

        public DateTime? InboundDocumentDate
        {
            get { return _inboundDocumentDate; }
            set { _inboundDocumentDate = value; }
        }

        public string OutboundDocumentNumber
        {
            get { return _outboundDocumentNumber; }
            set { _outboundDocumentNumber = value; }
        }

        public DateTime? OutboundDocumentDate
        {
            get { return _outboundDocumentDate; }
            set { _outboundDocumentDate = value; }
        }

        public string InboundHolderName
        {
            get { return _inboundHolderName; }
            set { _inboundHolderName = value; }
        }

        public string InboundHolderCode
        {
            get { return _inboundHolderCode; }
            set { _inboundHolderCode = value; }
        }

        public string OutboundHolderName
        {
            get { return _outboundHolderName; }
            set { _outboundHolderName = value; }
        }

        public string OutboundHolderCode
        {
            get { return _outboundHolderCode; }
            set { _outboundHolderCode = value; }
        }

        public string ProductCode
        {
            get { return _productCode; }
            set { _productCode = value; }
        }

        public string ProductExternalCode
        {
            get { return _productExternalCode; }
            set { _productExternalCode = value; }
        }

        public string ProductDescription1
        {
            get { return _productDescription1; }
            set { _productDescription1 = value; }
        }

        public string ProductDescription2
        {
            get { return _productDescription2; }
            set { _productDescription2 = value; }
        }

        public string ProductDescription3
        {
            get { return _productDescription3; }
            set { _productDescription3 = value; }
        }

        public string ProductGroupCode
        {
            get { return _productGroupCode; }
            set { _productGroupCode = value; }
        }

        public string ProductGroupDescription
        {
            get { return _productGroupDescription; }
            set { _productGroupDescription = value; }
        }

        public string PaperTypeCode
        {
            get { return _paperTypeCode; }
            set { _paperTypeCode = value; }
        }

        public string PaperTypeDescription
        {
            get { return _paperTypeDescription; }
            set { _paperTypeDescription = value; }
        }

        public string DepositCode
        {
            get { return _depositCode; }
            set { _depositCode = value; }
        }

        public string DepositDescription
        {
            get { return _depositDescription; }
            set { _depositDescription = value; }
        }

        public string DepositLocationCode
        {
            get { return _depositLocationCode; }
            set { _depositLocationCode = value; }
        }

        public string DepositLocationDescription
        {
            get { return _depositLocationDescription; }
            set { _depositLocationDescription = value; }
        }

        public decimal Quantity
        {
            get { return _quantity; }
            set { _quantity = value; }
        }

        /// <summary>
        /// This flag and HasBeenDownloaded below are what the two _Export properties at the end of
        /// the class turn into yes/no text.
        /// </summary>
        public bool HasBeenPrinted
        {
            get { return _hasBeenPrinted; }
            set { _hasBeenPrinted = value; }
        }

        public bool HasBeenDownloaded
        {
            get { return _hasBeenDownloaded; }
            set { _hasBeenDownloaded = value; }
        }

        public decimal? LinearMeters
        {
            get { return _linearMeters; }
            set { _linearMeters = value; }
        }

        public int? DaysInStock
        {
            get { return _daysInStock; }
            set { _daysInStock = value; }
        }

        public int? ProductionOrderRowJobNumber
        {
            get { return _productionOrderRowJobNumber; }
            set { _productionOrderRowJobNumber = value; }
        }

        public int? ProductionOrderRowRowNumber
        {
            get { return _productionOrderRowRowNumber; }
            set { _productionOrderRowRowNumber = value; }
        }

        public string ProductionOrderDocumentNumber
        {
            get { return _productionOrderDocumentNumber; }
            set { _productionOrderDocumentNumber = value; }
        }

        public string FormattedProductionOrderDocumentNumber
        {
            get { return _formattedProductionOrderDocumentNumber; }
            set { _formattedProductionOrderDocumentNumber = value; }
        }

        public string ExternalReference
        {
            get { return _externalReference; }
            set { _externalReference = value; }
        }

        public string CertificationDescription
        {
            get { return _certificationDescription; }
            set { _certificationDescription = value; }
        }

        public string DeclarationDescription
        {
            get { return _declarationDescription; }
            set { _declarationDescription = value; }
        }

        public string PalletType
        {
            get { return _palletType; }
            set { _palletType = value; }
        }

        public string CustomerCode
        {
            get { return _customerCode; }
            set { _customerCode = value; }
        }

        public string CustomerName1
        {
            get { return _customerName1; }
            set { _customerName1 = value; }
        }

        public int PalletSequence
        {
            get { return _palletSequence; }
            set { _palletSequence = value; }
        }

        public int? ProductionCustomerId
        {
            get { return _productionCustomerId; }
            set { _productionCustomerId = value; }
        }

        public bool IsSuspended
        {
            get { return _isSuspended; }
            set { _isSuspended = value; }
        }

        public string ProductCustomerReference
        {
            get { return _productCustomerReference; }
            set { _productCustomerReference = value; }
        }

        public int? CQControlId
        {
            get { return _cQControlId; }
            set { _cQControlId = value; }
        }

        public string CQControlName
        {
            get { return _cQControlName; }
            set { _cQControlName = value; }
        }

        public string CQControlNameResourceKey
        {
            get { return _cQControlNameResourceKey; }
            set { _cQControlNameResourceKey = value; }
        }

        public int SalesAgentId
        {
            get { return _salesAgentId; }
            set { _salesAgentId = value; }
        }

        public string SalesAgentDescription
        {
            get { return _salesAgentDescription; }
            set { _salesAgentDescription = value; }
        }

        public int? BusinessUnitId
        {
            get { return _businessUnitId; }
            set { _businessUnitId = value; }
        }

        public string BusinessUnitDescription
        {
            get { return _businessUnitDescription; }
            set { _businessUnitDescription = value; }
        }

        /// <summary>
        /// Nullable, unlike M3 further down: an unset PalletM2 reads null, while an unset M3 reads
        /// 0.
        /// </summary>
        public decimal? PalletM2
        {
            get { return _palletM2; }
            set { _palletM2 = value; }
        }

        public int DecimalsNumber
        {
            get { return _decimalsNumber; }
            set { _decimalsNumber = value; }
        }

        public string FatherPalletSscc
        {
            get { return _fatherPalletSscc; }
            set { _fatherPalletSscc = value; }
        }

        public DateTime? ExpirationDate
        {
            get { return _expirationDate; }
            set { _expirationDate = value; }
        }

        public string ProductDepositLocationCode
        {
            get { return _productDepositLocationCode; }
            set { _productDepositLocationCode = value; }
        }

        public DateTime? ProductionDateTime
        {
            get { return _productionDateTime; }
            set { _productionDateTime = value; }
        }

        public DateTime? ConfirmationDateTime
        {
            get { return _confirmationDateTime; }
            set { _confirmationDateTime = value; }
        }

        public bool IsInTemporaryDeposit
        {
            get { return _isInTemporaryDeposit; }
            set { _isInTemporaryDeposit = value; }
        }

        public int? QuarantineGroupId
        {
            get { return _quarantineGroupId; }
            set { _quarantineGroupId = value; }
        }

        public int? QuarantineTypeId
        {
            get { return _quarantineTypeId; }
            set { _quarantineTypeId = value; }
        }

        public string QuarantineGroupNameResourceKey
        {
            get { return _quarantineGroupNameResourceKey; }
            set { _quarantineGroupNameResourceKey = value; }
        }

        public string QuarantineTypeNameResourceKey
        {
            get { return _quarantineTypeNameResourceKey; }
            set { _quarantineTypeNameResourceKey = value; }
        }

        public string QuarantineTypeName
        {
            get { return _quarantineTypeName; }
            set { _quarantineTypeName = value; }
        }

        public string QuarantineGroupName
        {
            get { return _quarantineGroupName; }
            set { _quarantineGroupName = value; }
        }

        public bool IsExternalLabelPrinting
        {
            get { return _isExternalLabelPrinting; }
            set { _isExternalLabelPrinting = value; }
        }

        public decimal? RealWeight
        {
            get { return _realWeight; }
            set { _realWeight = value; }
        }

        /// <summary>
        /// Backing field declared next to its property rather than with the others above; it
        /// behaves the same, reading null until set.
        /// </summary>
        private decimal? _bct;
        public decimal? Bct
        {
            get { return _bct; }
            set { _bct = value; }
        }

        /// <summary>
        /// Source for FinishedPalletQualityAdditionalFields. The setter is public, but once that
        /// dictionary has been read a replacement collection is ignored. Setting it to null before
        /// the first read makes that read throw.
        /// </summary>
        public virtual System.Collections.ObjectModel.ObservableCollection<FinishedPalletAdditionalFieldsItem> FinishedPalletAdditionalFieldsItem { get; set; }
       
        public string LatestNoOutboundTripDocumentNumber { get; set; }
        /// <summary>
        /// Non-nullable, so it reads 0 rather than null when never assigned.
        /// </summary>
        public decimal M3 { get; set; }
        /// <summary>
        /// Source for PalletQualityAdditionalFields, with the same replace-before-first-read rule
        /// as FinishedPalletAdditionalFieldsItem.
        /// </summary>
        public virtual System.Collections.ObjectModel.ObservableCollection<PalletQualityControlAdditionalFieldItem> PalletQualityControlAdditionalFieldItems { get; set; }
        public int? PalletTypeId { get; set; }

        /// <summary>
        /// The ?? builds the dictionary only while the cache field is null, stores it, and returns
        /// that same instance on every later read, so callers that change it change the cache. Each
        /// key is AdditionalFieldEntityName, "_" and Name: entity "Pallet" and name "Width" give
        /// "Pallet_Width", and a null part joins as empty. Two items whose parts join to the same
        /// key make ToDictionary throw ArgumentException. Examples are a repeated entity and name,
        /// or entity "A_B" with name "C" against entity "A" with name "B_C". The cache then stays
        /// null, so the next read throws again.
        /// </summary>
        public Dictionary<string, string> FinishedPalletQualityAdditionalFields
        {
            get
            {
                return _finishedPalletQualityAdditionalFields ??
                       (_finishedPalletQualityAdditionalFields = FinishedPalletAdditionalFieldsItem.ToDictionary(
                           x => (x.AdditionalFieldEntityName + "_" + x.Name), x => x.Value));
            }
        }

        /// <summary>
        /// Same lazy build-and-cache as FinishedPalletQualityAdditionalFields, but from
        /// PalletQualityControlAdditionalFieldItems into _palletQualityAdditionalFields. It uses
        /// the same EntityName_Name keys and throws the same ArgumentException on a repeated key.
        /// </summary>
        public Dictionary<string, string> PalletQualityAdditionalFields
        {
            get
            {
                return _palletQualityAdditionalFields ??
                       (_palletQualityAdditionalFields = PalletQualityControlAdditionalFieldItems.ToDictionary(
                           x => (x.AdditionalFieldEntityName + "_" + x.Name), x => x.Value));
            }
        }

        /// <summary>
        /// Gives the cached dictionary an entry for every key in additionals. Missing keys are
        /// added with an empty string, existing entries keep their value, the values in additionals
        /// are ignored, and no key is removed. Example: cache {"A_x":"1"} with additionals
        /// {"A_x":"9","A_y":"2"} becomes {"A_x":"1","A_y":""}. The first ContainsKey call builds
        /// the cache if needed, so it can throw as that getter does. An empty additionals never
        /// touches the cache, and a null one throws NullReferenceException at the foreach.
        /// </summary>
        public void PurgeFinishedPalletQualityAdditionalFields(Dictionary<string, string> additionals)
        {
            foreach (var additional in additionals)
            {
                if (!FinishedPalletQualityAdditionalFields.ContainsKey(additional.Key))
                {
                    FinishedPalletQualityAdditionalFields.Add(additional.Key, string.Empty);
                }
            }
        }

        /// <summary>
        /// Same key-filling rule as the method above, applied to the PalletQualityAdditionalFields
        /// cache. Keys match with the default case-sensitive string comparison, so "A_x" and "a_x"
        /// count as two different keys and both stay.
        /// </summary>
        public void PurgePalletQualityAdditionalFields(Dictionary<string, string> additionals)
        {
            foreach (var additional in additionals)
            {
                if (!PalletQualityAdditionalFields.ContainsKey(additional.Key))
                {
                    PalletQualityAdditionalFields.Add(additional.Key, string.Empty);
                }
            }
        }

        /// <summary>
        /// Looks up the yes or no text by resource key through the Infralution resource manager for
        /// the current UI culture. ResourceManager.GetString returns null for a key it does not
        /// find, so this property then reads null.
        /// </summary>
        public string HasBeenDownloaded_Export
        {
            get => HasBeenDownloaded ? Infralution.Localization.Wpf.Properties.Resources.ResourceManager.GetString("Default.Actions.Yes.Button.Text") : Infralution.Localization.Wpf.Properties.Resources.ResourceManager.GetString("Default.Actions.No.Button.Text");
        }

        /// <summary>
        /// Same yes/no lookup for HasBeenPrinted. Both export properties share the two resource
        /// keys, so changing either key's text changes both.
        /// </summary>
        public string HasBeenPrinted_Export
        {
            get => HasBeenPrinted ? Infralution.Localization.Wpf.Properties.Resources.ResourceManager.GetString("Default.Actions.Yes.Button.Text") : Infralution.Localization.Wpf.Properties.Resources.ResourceManager.GetString("Default.Actions.No.Button.Text");
        }
    }
}
