/*
 * Holds one product record as plain data. Scalar values live in private fields, and every setter
 * passes its field by reference to SetProperty from BaseEntity, so any effect of assignment comes
 * from there. Related records appear twice: as ids, nullable when the link is optional, and as
 * virtual reference or collection properties that this class never fills from those ids. The
 * constructor gives twelve of the fourteen collections an empty ObservableCollection, so callers
 * can add rows at once; MultiBoms and ProductSheetDetails stay null. The nested Fields type is
 * abstract and only inherits these members.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// A product: codes, descriptions, sizes, measure units, category, group, quality, stock and its boms.
    /// </summary>
    public class Product : BaseEntity
    {
        /// <summary>
        /// The stock thresholds are nullable decimals, so "not set" is null and is distinct from 0.
        /// AlarmStock, MinimumStock and ReOrderQuantity are stored independently, and no order
        /// between them is checked here.
        /// </summary>
        private decimal? _alarmStock;
        /// <summary>
        /// Main and alternative measure unit ids are plain ints, so a new product reads 0 for both
        /// until they are assigned. The invoice unit id is nullable and may stay unset. All three
        /// lead to MeasureUnit records, through MainMeasureUnit, AlternativeMeasureUnit and
        /// InvoiceMeasureUnit.
        /// </summary>
        private int _alternativeMeasureUnitId;
        private decimal? _budgetQuantity;
        private int? _certificationId;
        private string _code;
        /// <summary>
        /// ConaiCodificationId has a ConaiCodification reference, but ConaiId has no reference
        /// property. ConaiWeight is a separate nullable decimal.
        /// </summary>
        private int? _conaiCodificationId;
        private int? _conaiId;
        private decimal? _conaiWeight;
        /// <summary>
        /// An int? rather than a decimal, so only whole numbers fit. For example, putting a
        /// computed 2.5m here needs an explicit cast, which truncates it to 2.
        /// </summary>
        private int? _conversionRate;
        private string _customsTariffCode;
        /// <summary>
        /// Holds a nullable integer, not a DateTime, so it cannot take part in date arithmetic
        /// without a conversion done by the caller.
        /// </summary>
        private int? _date;
        private int? _declarationId;
        private int? _defaultAniloxTypeId;
        private int? _depositLocationId;
        /// <summary>
        /// Description and the three numbered descriptions are unrelated strings here. Any of them
        /// may be null, and none is filled from another.
        /// </summary>
        private string _description;
        private string _description1;
        private string _description2;
        private string _description3;
        /// <summary>
        /// The three dimensions are optional one by one. Setting Dimension1 does not require
        /// Dimension2 or Dimension3.
        /// </summary>
        private decimal? _dimension1;
        private decimal? _dimension2;
        private decimal? _dimension3;
        private string _externalCode;
        /// <summary>
        /// Grammage and SalesRollSize are nullable ints, so they hold whole numbers or null.
        /// </summary>
        private int? _grammage;
        private int? _invoiceCustomerId;
        private decimal? _lastPurchaseCost;
        private string _locationCode;
        private int _mainMeasureUnitId;
        /// <summary>
        /// Not nullable, as StandardPrice is too, so a new product reads 0m for both rather than
        /// null.
        /// </summary>
        private decimal _minimumProductionOrderQuantity;
        private decimal? _minimumStock;
        /// <summary>
        /// Refers to another Product, matching the MultiBomAssemblyRowProduct reference, so one
        /// product can point at another of the same type; null means no such link.
        /// </summary>
        private int? _multiBomAssemblyRowProductId;
        private int? _productCategoryId;
        /// <summary>
        /// ProductGroupId is the only classification id that is not nullable. A new product
        /// therefore starts in group 0 and with a null category, status and quality.
        /// </summary>
        private int _productGroupId;
        /// <summary>
        /// ProductStatusId has a ProductStatus reference, while StatusId further down has no
        /// reference property. The two are separate fields, and setting one leaves the other
        /// unchanged.
        /// </summary>
        private int? _productStatusId;
        private int? _productTechnicalDataId;
        private decimal? _purchaseCost;
        private int? _qualityId;
        private decimal? _reOrderQuantity;
        private int? _requestQualityId;
        private int? _salesRollSize;
        /// <summary>
        /// StandardPrice is a decimal, but StandardPriceB, C and D are int?, so those three hold
        /// whole numbers or null. For example, casting 12.75m into StandardPriceB stores 12.
        /// </summary>
        private decimal _standardPrice;
        private int? _standardPriceB;
        private int? _standardPriceC;
        private int? _standardPriceD;
        private int? _statusId;
        /// <summary>
        /// A decimal, so fractional day counts such as 2.5 fit here.
        /// </summary>
        private decimal? _supplingDays;
        private int? _vatId;
        private int? _businessUnitId;
        private string _name;
        private int? _productLineId;
        /// <summary>
        /// The three calculation settings are non-nullable enums, so a new product holds the zero
        /// value of each enum until they are assigned.
        /// </summary>
        private AverageCalculationPeriods _averagePeriod;
        private ValueCalculationMethodBases _calculationBase;
        private ValueCalculationMethod _method;
        private int? _invoiceMeasureUnitId;
        /// <summary>
        /// A plain bool, so it is false on a new product.
        /// </summary>
        private bool _mountAutomatically;
        private decimal? _optimalProductionQuantity;
        /// <summary>
        /// Stereo ink grams and stereo print area are nullable decimals, each stored on its own;
        /// neither is computed from the other here.
        /// </summary>
        private decimal? _stereoInkGrams;
        private decimal? _stereoPrintArea;
        private int? _recyclingCodeId;
        private int? _productRoutingId;

        /// <summary>
        /// Creating the collections here lets code Add to them on a new instance without a null
        /// check. The setters are public, so a caller can still replace any of these collections
        /// later.
        /// </summary>
        public Product()
        {
            ProductDepositAlarmStocks = new ObservableCollection<ProductDepositAlarmStock>();
            ProductCostCenters = new ObservableCollection<ProductCostCenter>();
            ColorRecipes = new ObservableCollection<ColorRecipe>();
            Boms = new ObservableCollection<Bom>();
            MachineReadings = new ObservableCollection<MachineReading>();
            MonthlyValues = new ObservableCollection<MonthlyValue>();
            PaperTypeProductRanges = new ObservableCollection<PaperTypeProductRange>();
            ProductCustomerReferences = new ObservableCollection<ProductCustomerReference>();
            ProductSupplierReferences = new ObservableCollection<ProductSupplierReference>();
            ProductTransactionRows = new ObservableCollection<ProductTransactionRow>();
            StereoDefinitions = new ObservableCollection<StereoDefinition>();
            Tools = new ObservableCollection<Tool>();
        }

        /// <summary>
        /// The setter pattern below is the same for every scalar property: read the field, and
        /// assign it only through SetProperty.
        /// </summary>
        public decimal? AlarmStock
        {
            get { return _alarmStock; }
            set { SetProperty(ref _alarmStock, value); }
        }

        public int AlternativeMeasureUnitId
        {
            get { return _alternativeMeasureUnitId; }
            set { SetProperty(ref _alternativeMeasureUnitId, value); }
        }

        public decimal? BudgetQuantity
        {
            get { return _budgetQuantity; }
            set { SetProperty(ref _budgetQuantity, value); }
        }

        public int? CertificationId
        {
            get { return _certificationId; }
            set { SetProperty(ref _certificationId, value); }
        }

        public string Code
        {
            get { return _code; }
            set { SetProperty(ref _code, value); }
        }

        public int? ConaiCodificationId
        {
            get { return _conaiCodificationId; }
            set { SetProperty(ref _conaiCodificationId, value); }
        }

        public int? ConaiId
        {
            get { return _conaiId; }
            set { SetProperty(ref _conaiId, value); }
        }

        public decimal? ConaiWeight
        {
            get { return _conaiWeight; }
            set { SetProperty(ref _conaiWeight, value); }
        }

        public int? ConversionRate
        {
            get { return _conversionRate; }
            set { SetProperty(ref _conversionRate, value); }
        }

        public string CustomsTariffCode
        {
            get { return _customsTariffCode; }
            set { SetProperty(ref _customsTariffCode, value); }
        }

        public int? Date
        {
            get { return _date; }
            set { SetProperty(ref _date, value); }
        }

        public int? DeclarationId
        {
            get { return _declarationId; }
            set { SetProperty(ref _declarationId, value); }
        }

        public int? DefaultAniloxTypeId
        {
            get { return _defaultAniloxTypeId; }
            set { SetProperty(ref _defaultAniloxTypeId, value); }
        }

        public int? DepositLocationId
        {
            get { return _depositLocationId; }
            set { SetProperty(ref _depositLocationId, value); }
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value); }
        }

        public string Description1
        {
            get { return _description1; }
            set { SetProperty(ref _description1, value); }
        }

        public string Description2
        {
            get { return _description2; }
            set { SetProperty(ref _description2, value); }
        }

        public string Description3
        {
            get { return _description3; }
            set { SetProperty(ref _description3, value); }
        }

        public decimal? Dimension1
        {
            get { return _dimension1; }
            set { SetProperty(ref _dimension1, value); }
        }

        public decimal? Dimension2
        {
            get { return _dimension2; }
            set { SetProperty(ref _dimension2, value); }
        }

        public decimal? Dimension3
        {
            get { return _dimension3; }
            set { SetProperty(ref _dimension3, value); }
        }

        public string ExternalCode
        {
            get { return _externalCode; }
            set { SetProperty(ref _externalCode, value); }
        }

        public int? Grammage
        {
            get { return _grammage; }
            set { SetProperty(ref _grammage, value); }
        }

        public int? InvoiceCustomerId
        {
            get { return _invoiceCustomerId; }
            set { SetProperty(ref _invoiceCustomerId, value); }
        }

        public decimal? LastPurchaseCost
        {
            get { return _lastPurchaseCost; }
            set { SetProperty(ref _lastPurchaseCost, value); }
        }

        public string LocationCode
        {
            get { return _locationCode; }
            set { SetProperty(ref _locationCode, value); }
        }

        public int MainMeasureUnitId
        {
            get { return _mainMeasureUnitId; }
            set { SetProperty(ref _mainMeasureUnitId, value); }
        }

        /// <summary>
        /// Being a plain decimal, this has no "unset" state; 0m is indistinguishable from a value
        /// that was never given.
        /// </summary>
        public decimal MinimumProductionOrderQuantity
        {
            get { return _minimumProductionOrderQuantity; }
            set { SetProperty(ref _minimumProductionOrderQuantity, value); }
        }

        public decimal? MinimumStock
        {
            get { return _minimumStock; }
            set { SetProperty(ref _minimumStock, value); }
        }

        public int? MultiBomAssemblyRowProductId
        {
            get { return _multiBomAssemblyRowProductId; }
            set { SetProperty(ref _multiBomAssemblyRowProductId, value); }
        }


        /// <summary>
        /// Nullable, so a product can exist with no category; its ProductCategory reference is then
        /// expected to be null as well, though nothing here enforces that.
        /// </summary>
        public int? ProductCategoryId
        {
            get { return _productCategoryId; }
            set { SetProperty(ref _productCategoryId, value); }
        }

        public int ProductGroupId
        {
            get { return _productGroupId; }
            set { SetProperty(ref _productGroupId, value); }
        }


        public int? ProductStatusId
        {
            get { return _productStatusId; }
            set { SetProperty(ref _productStatusId, value); }
        }

        public int? ProductTechnicalDataId
        {
            get { return _productTechnicalDataId; }
            set { SetProperty(ref _productTechnicalDataId, value); }
        }

        public decimal? PurchaseCost
        {
            get { return _purchaseCost; }
            set { SetProperty(ref _purchaseCost, value); }
        }

        public int? QualityId
        {
            get { return _qualityId; }
            set { SetProperty(ref _qualityId, value); }
        }

        public decimal? ReOrderQuantity
        {
            get { return _reOrderQuantity; }
            set { SetProperty(ref _reOrderQuantity, value); }
        }


        public int? RequestQualityId
        {
            get { return _requestQualityId; }
            set { SetProperty(ref _requestQualityId, value); }
        }

        public int? SalesRollSize
        {
            get { return _salesRollSize; }
            set { SetProperty(ref _salesRollSize, value); }
        }

        public decimal StandardPrice
        {
            get { return _standardPrice; }
            set { SetProperty(ref _standardPrice, value); }
        }

        public int? StandardPriceB
        {
            get { return _standardPriceB; }
            set { SetProperty(ref _standardPriceB, value); }
        }

        public int? StandardPriceC
        {
            get { return _standardPriceC; }
            set { SetProperty(ref _standardPriceC, value); }
        }

        public int? StandardPriceD
        {
            get { return _standardPriceD; }
            set { SetProperty(ref _standardPriceD, value); }
        }

        public int? StatusId
        {
            get { return _statusId; }
            set { SetProperty(ref _statusId, value); }
        }

        public decimal? SupplingDays
        {
            get { return _supplingDays; }
            set { SetProperty(ref _supplingDays, value); }
        }

        public int? VatId
        {
            get { return _vatId; }
            set { SetProperty(ref _vatId, value); }
        }

        public int? BusinessUnitId
        {
            get { return _businessUnitId; }
            set { SetProperty(ref _businessUnitId, value); }
        }

        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }

        public int? ProductLineId
        {
            get { return _productLineId; }
            set { SetProperty(ref _productLineId, value); }
        }

        /// <summary>
        /// The enum types are used as they are; no conversion or validation of the assigned value
        /// happens in this class.
        /// </summary>
        public AverageCalculationPeriods AveragePeriod
        {
            get { return _averagePeriod; }
            set { SetProperty(ref _averagePeriod, value); }
        }

        public ValueCalculationMethodBases CalculationBase
        {
            get { return _calculationBase; }
            set { SetProperty(ref _calculationBase, value); }
        }

        public ValueCalculationMethod Method
        {
            get { return _method; }
            set { SetProperty(ref _method, value); }
        }

        public int? InvoiceMeasureUnitId
        {
            get { return _invoiceMeasureUnitId; }
            set { SetProperty(ref _invoiceMeasureUnitId, value); }
        }

        public bool MountAutomatically
        {
            get { return _mountAutomatically; }
            set { SetProperty(ref _mountAutomatically, value); }
        }

        public decimal? OptimalProductionQuantity
        {
            get { return _optimalProductionQuantity; }
            set { SetProperty(ref _optimalProductionQuantity, value); }
        }

        public decimal? StereoInkGrams
        {
            get { return _stereoInkGrams; }
            set { SetProperty(ref _stereoInkGrams, value); }
        }

        public decimal? StereoPrintArea
        {
            get { return _stereoPrintArea; }
            set { SetProperty(ref _stereoPrintArea, value); }
        }

        public int? RecyclingCodeId
        {
            get { return _recyclingCodeId; }
            set { SetProperty(ref _recyclingCodeId, value); }
        }

        public int? ProductRoutingId
        {
            get { return _productRoutingId; }
            set { SetProperty(ref _productRoutingId, value); }
        }

        /// <summary>
        /// These references are virtual, so a derived type can override them. Each may be null even
        /// when its id is set, since this class never loads them.
        /// </summary>
        public virtual MeasureUnit AlternativeMeasureUnit { get; set; }
        public virtual Certification Certification { get; set; }
        public virtual ConaiCodification ConaiCodification { get; set; }
        public virtual DepositLocation DepositLocation { get; set; }
        public virtual MeasureUnit MainMeasureUnit { get; set; }
        /// <summary>
        /// A self-reference, reachable through MultiBomAssemblyRowProductId.
        /// </summary>
        public virtual Product MultiBomAssemblyRowProduct { get; set; }
        public virtual ProductCategory ProductCategory { get; set; }
        public virtual ProductGroup ProductGroup { get; set; }
        public virtual ProductStatus ProductStatus { get; set; }
        public virtual ProductTechnicalData ProductTechnicalData { get; set; }
        public virtual Quality Quality { get; set; }
        public virtual Vat Vat { get; set; }
        /// <summary>
        /// ObservableCollection raises CollectionChanged when rows are added or removed, so bound
        /// views see those changes. Edits to properties inside a row are not reported by the
        /// collection itself.
        /// </summary>
        public virtual ObservableCollection<Bom> Boms { get; set; }
        public virtual ObservableCollection<MachineReading> MachineReadings { get; set; }
        public virtual ObservableCollection<MonthlyValue> MonthlyValues { get; set; }
        public virtual ObservableCollection<PaperTypeProductRange> PaperTypeProductRanges { get; set; }
        public virtual ObservableCollection<ProductCustomerReference> ProductCustomerReferences { get; set; }
        public virtual ObservableCollection<ProductSupplierReference> ProductSupplierReferences { get; set; }
        public virtual ObservableCollection<ProductTransactionRow> ProductTransactionRows { get; set; }
        public virtual ObservableCollection<StereoDefinition> StereoDefinitions { get; set; }
        public virtual ObservableCollection<Tool> Tools { get; set; }
        public virtual ObservableCollection<ColorRecipe> ColorRecipes { get; set; }
        public virtual Declaration Declaration { get; set; }
        public virtual MeasureUnit InvoiceMeasureUnit { get; set; }
        public virtual ObservableCollection<ProductCostCenter> ProductCostCenters { get; set; }
        public virtual ObservableCollection<ProductDepositAlarmStock> ProductDepositAlarmStocks { get; set; }
        public virtual ProductLine ProductLine { get; set; }
        /// <summary>
        /// These two collections are not created in the constructor, so on a new Product they are
        /// null and must be assigned before rows are added. The fully qualified name denotes the
        /// same ObservableCollection type as the others.
        /// </summary>
        public virtual System.Collections.ObjectModel.ObservableCollection<MultiBom> MultiBoms { get; set; }
        public virtual System.Collections.ObjectModel.ObservableCollection<ProductSheetDetail> ProductSheetDetails { get; set; }
        /// <summary>
        /// RecyclingCode and ProductRouting pair with the nullable RecyclingCodeId and
        /// ProductRoutingId, so both may be absent.
        /// </summary>
        public virtual RecyclingCode RecyclingCode { get; set; }
        public virtual ProductRouting ProductRouting { get; set; }

        /// <summary>
        /// The product's fields, for naming them in expressions (DatabaseField.GetName); not mapped.
        /// </summary>
        public abstract class Fields : Product
        {
        }
    }
}
