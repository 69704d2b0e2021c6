/*
 * Holds a prototype request for a customer and a bill of materials. It covers descriptive data and
 * dates, completion state, board build (flute, outer and last inner liner, waterproofing,
 * printing, qualities) and palletisation details. Prototypes nest through FatherPrototypeId,
 * FatherPrototype and ChildrenPrototypes, and each one carries its own PrototypeActions and
 * PrototypeValidationLogs. Scalar properties store their values through SetProperty, while
 * navigation properties are plain auto-properties that sit beside their ids. The constructor sets
 * three flags to false and creates the three collections.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    public class Prototype : BaseEntity
    {
        private int _id;
        public override int Id 
        { 
        	get 
        	{ 
        		return _id;
        	}
        	set
        	{
                SetProperty(ref _id, value);
            }
        }
        
        private int _customerId;
        /// <summary>
        /// CustomerId, BomId, ApplicantUserId and PrototypeTypeId are non-nullable and read 0 until
        /// set. Every other reference id in this class is nullable and may be left empty.
        /// </summary>
        public int CustomerId 
        { 
        	get 
        	{ 
        		return _customerId;
        	}
        	set
        	{
                SetProperty(ref _customerId, value);
            }
        }
        
        private int _bomId;
        public int BomId 
        { 
        	get 
        	{ 
        		return _bomId;
        	}
        	set
        	{
                SetProperty(ref _bomId, value);
            }
        }
        
        private string _description1;
        public string Description1 
        { 
        	get 
        	{ 
        		return _description1;
        	}
        	set
        	{
                SetProperty(ref _description1, value);
            }
        }
        
        private int _applicantUserId;
        /// <summary>
        /// ApplicantUserId has no matching navigation property in this class.
        /// </summary>
        public int ApplicantUserId 
        { 
        	get 
        	{ 
        		return _applicantUserId;
        	}
        	set
        	{
                SetProperty(ref _applicantUserId, value);
            }
        }
        
        private int? _fatherPrototypeId;
        /// <summary>
        /// A null FatherPrototypeId leaves the prototype without a parent. FatherPrototype refers
        /// to the same type, so prototypes can nest to any depth; this class does not check for
        /// cycles.
        /// </summary>
        public int? FatherPrototypeId 
        { 
        	get 
        	{ 
        		return _fatherPrototypeId;
        	}
        	set
        	{
                SetProperty(ref _fatherPrototypeId, value);
            }
        }
        
        private string _code;
        public string Code 
        { 
        	get 
        	{ 
        		return _code;
        	}
        	set
        	{
                SetProperty(ref _code, value);
            }
        }
        
        private System.DateTime _date;
        /// <summary>
        /// Date is non-nullable, so an unset value reads as DateTime.MinValue, while ConclusionDate
        /// is nullable.
        /// </summary>
        public System.DateTime Date 
        { 
        	get 
        	{ 
        		return _date;
        	}
        	set
        	{
                SetProperty(ref _date, value);
            }
        }
        
        private bool _isDeleted;
        public override bool IsDeleted 
        { 
        	get 
        	{ 
        		return _isDeleted;
        	}
        	set
        	{
                SetProperty(ref _isDeleted, value);
            }
        }
        
        private System.DateTime _createdAt;
        public override DateTime CreatedAt 
        { 
        	get 
        	{ 
        		return _createdAt;
        	}
        	set
        	{
                SetProperty(ref _createdAt, value);
            }
        }
        
        private System.DateTime _updatedAt;
        public override DateTime UpdatedAt 
        { 
        	get 
        	{ 
        		return _updatedAt;
        	}
        	set
        	{
                SetProperty(ref _updatedAt, value);
            }
        }
        
        private bool _isConcluded;
        /// <summary>
        /// IsConcluded and ConclusionDate are independent. Setting the flag does not stamp a date,
        /// and setting a date does not raise the flag.
        /// </summary>
        public bool IsConcluded 
        { 
        	get 
        	{ 
        		return _isConcluded;
        	}
        	set
        	{
                SetProperty(ref _isConcluded, value);
            }
        }
        
        private decimal? _requestedQuantity;
        /// <summary>
        /// RequestedQuantity and SampleQuantity are nullable decimals, so they accept fractional
        /// amounts or no value at all.
        /// </summary>
        public decimal? RequestedQuantity 
        { 
        	get 
        	{ 
        		return _requestedQuantity;
        	}
        	set
        	{
                SetProperty(ref _requestedQuantity, value);
            }
        }
        
        private decimal? _sampleQuantity;
        public decimal? SampleQuantity 
        { 
        	get 
        	{ 
        		return _sampleQuantity;
        	}
        	set
        	{
                SetProperty(ref _sampleQuantity, value);
            }
        }
        
        private int? _fluteDefinitionId;
        public int? FluteDefinitionId 
        { 
        	get 
        	{ 
        		return _fluteDefinitionId;
        	}
        	set
        	{
                SetProperty(ref _fluteDefinitionId, value);
            }
        }
        
        private int? _outerlinerId;
        /// <summary>
        /// Outerliner and LastInnerliner both point to PaperType; only OuterlinerId and
        /// LastInnerlinerId tell them apart.
        /// </summary>
        public int? OuterlinerId 
        { 
        	get 
        	{ 
        		return _outerlinerId;
        	}
        	set
        	{
                SetProperty(ref _outerlinerId, value);
            }
        }
        
        private int? _lastInnerlinerId;
        public int? LastInnerlinerId 
        { 
        	get 
        	{ 
        		return _lastInnerlinerId;
        	}
        	set
        	{
                SetProperty(ref _lastInnerlinerId, value);
            }
        }
        
        private bool _isWaterproof;
        public bool IsWaterproof 
        { 
        	get 
        	{ 
        		return _isWaterproof;
        	}
        	set
        	{
                SetProperty(ref _isWaterproof, value);
            }
        }
        
        private int? _printingMode;
        /// <summary>
        /// PrintingMode is a nullable int with no navigation property or enum in this class to give
        /// its values meaning.
        /// </summary>
        public int? PrintingMode 
        { 
        	get 
        	{ 
        		return _printingMode;
        	}
        	set
        	{
                SetProperty(ref _printingMode, value);
            }
        }
        
        private int? _qualityId;
        /// <summary>
        /// QualityId and ProductionQualityId both refer to Quality, through the Quality and
        /// ProductionQuality navigation properties.
        /// </summary>
        public int? QualityId 
        { 
        	get 
        	{ 
        		return _qualityId;
        	}
        	set
        	{
                SetProperty(ref _qualityId, value);
            }
        }
        
        private int? _destinationId;
        public int? DestinationId 
        { 
        	get 
        	{ 
        		return _destinationId;
        	}
        	set
        	{
                SetProperty(ref _destinationId, value);
            }
        }
        
        private int? _productionQualityId;
        public int? ProductionQualityId 
        { 
        	get 
        	{ 
        		return _productionQualityId;
        	}
        	set
        	{
                SetProperty(ref _productionQualityId, value);
            }
        }
        
        private DateTime? _conclusionDate;
        public DateTime? ConclusionDate 
        { 
        	get 
        	{ 
        		return _conclusionDate;
        	}
        	set
        	{
                SetProperty(ref _conclusionDate, value);
            }
        }
        
        private int? _prototypeValidationId;
        /// <summary>
        /// PrototypeValidationId selects a PrototypeValidation, which holds its own
        /// PrototypeValidationRules collection. This prototype also keeps a separate
        /// PrototypeValidationLogs collection.
        /// </summary>
        public int? PrototypeValidationId 
        { 
        	get 
        	{ 
        		return _prototypeValidationId;
        	}
        	set
        	{
                SetProperty(ref _prototypeValidationId, value);
            }
        }
        
        private int? _sampleStatusId;
        /// <summary>
        /// SampleStatusId has no navigation property in this class.
        /// </summary>
        public int? SampleStatusId 
        { 
        	get 
        	{ 
        		return _sampleStatusId;
        	}
        	set
        	{
                SetProperty(ref _sampleStatusId, value);
            }
        }
        
        private int _prototypeTypeId;
        public int PrototypeTypeId 
        { 
        	get 
        	{ 
        		return _prototypeTypeId;
        	}
        	set
        	{
                SetProperty(ref _prototypeTypeId, value);
            }
        }
        
        private int? _quantityPerBundle;
        /// <summary>
        /// QuantityPerBundle, BundlesPerLayer, LayersPerPallet and QuantityPerPallet are each
        /// stored on their own. Nothing in this class derives QuantityPerPallet from the other
        /// three, so a caller that edits one keeps the others consistent itself.
        /// </summary>
        public int? QuantityPerBundle 
        { 
        	get 
        	{ 
        		return _quantityPerBundle;
        	}
        	set
        	{
                SetProperty(ref _quantityPerBundle, value);
            }
        }
        
        private int? _bundlesPerLayer;
        public int? BundlesPerLayer 
        { 
        	get 
        	{ 
        		return _bundlesPerLayer;
        	}
        	set
        	{
                SetProperty(ref _bundlesPerLayer, value);
            }
        }
        
        private int? _layersPerPallet;
        public int? LayersPerPallet 
        { 
        	get 
        	{ 
        		return _layersPerPallet;
        	}
        	set
        	{
                SetProperty(ref _layersPerPallet, value);
            }
        }
        
        private int? _quantityPerPallet;
        public int? QuantityPerPallet 
        { 
        	get 
        	{ 
        		return _quantityPerPallet;
        	}
        	set
        	{
                SetProperty(ref _quantityPerPallet, value);
            }
        }
        
        private int? _palletTypeId;
        /// <summary>
        /// PalletTypeId pairs with the PalletType navigation property.
        /// </summary>
        public int? PalletTypeId 
        { 
        	get 
        	{ 
        		return _palletTypeId;
        	}
        	set
        	{
                SetProperty(ref _palletTypeId, value);
            }
        }
        
        private bool _isPalletWrapped;
        /// <summary>
        /// Each flag sits beside a type id (IsPalletWrapped with WrappingTypeId, IsPalletStrapped
        /// with StrappingTypeId). Clearing a flag does not clear its type id.
        /// </summary>
        public bool IsPalletWrapped 
        { 
        	get 
        	{ 
        		return _isPalletWrapped;
        	}
        	set
        	{
                SetProperty(ref _isPalletWrapped, value);
            }
        }
        
        private bool _isPalletStrapped;
        public bool IsPalletStrapped 
        { 
        	get 
        	{ 
        		return _isPalletStrapped;
        	}
        	set
        	{
                SetProperty(ref _isPalletStrapped, value);
            }
        }
        
        private int? _palletOverallWidth;
        /// <summary>
        /// The overall pallet width, length and height are nullable ints. No unit is defined in
        /// this class.
        /// </summary>
        public int? PalletOverallWidth 
        { 
        	get 
        	{ 
        		return _palletOverallWidth;
        	}
        	set
        	{
                SetProperty(ref _palletOverallWidth, value);
            }
        }
        
        private int? _palletOverallLength;
        public int? PalletOverallLength 
        { 
        	get 
        	{ 
        		return _palletOverallLength;
        	}
        	set
        	{
                SetProperty(ref _palletOverallLength, value);
            }
        }
        
        private int? _palletOverallHeight;
        public int? PalletOverallHeight 
        { 
        	get 
        	{ 
        		return _palletOverallHeight;
        	}
        	set
        	{
                SetProperty(ref _palletOverallHeight, value);
            }
        }
        
        private int? _wrappingTypeId;
        public int? WrappingTypeId 
        { 
        	get 
        	{ 
        		return _wrappingTypeId;
        	}
        	set
        	{
                SetProperty(ref _wrappingTypeId, value);
            }
        }
        
        private int? _strappingTypeId;
        public int? StrappingTypeId 
        { 
        	get 
        	{ 
        		return _strappingTypeId;
        	}
        	set
        	{
                SetProperty(ref _strappingTypeId, value);
            }
        }
        
        private string _palletSchema;
        /// <summary>
        /// This is the backing field for VerticalBundlesPerPallet further down. Unlike the other
        /// pallet counts it is a non-nullable int, so it reads 0 until set.
        /// </summary>
        private int _verticalBundlesPerPallet;
        /// <summary>
        /// PalletSchema is free text; this class defines no format for it.
        /// </summary>
        public string PalletSchema 
        { 
        	get 
        	{ 
        		return _palletSchema;
        	}
        	set
        	{
                SetProperty(ref _palletSchema, value);
            }
        }
        
        public Prototype()
        {
            // Flags are set through their setters, so the initial values also pass through
            // SetProperty.
            IsDeleted = false; 

            IsConcluded = false; 

            IsWaterproof = false; 
            // The three collections are created up front so that a new prototype can take
            // children, actions and logs without null checks.
            ChildrenPrototypes = new ObservableCollection<Prototype>();
            PrototypeActions = new ObservableCollection<PrototypeAction>();
            PrototypeValidationLogs = new ObservableCollection<PrototypeValidationLog>();
        }

        #region Collections

    	public virtual ObservableCollection<Prototype> ChildrenPrototypes { get; set; }
    	public virtual ObservableCollection<PrototypeAction> PrototypeActions { get; set; }
    	public virtual ObservableCollection<PrototypeValidationLog> PrototypeValidationLogs { get; set; }


    	#endregion

        #region Parent Properties

        public int VerticalBundlesPerPallet
        {
            get { return _verticalBundlesPerPallet; }
            // This setter passes the property name to SetProperty explicitly, whereas every other
            // setter in this class passes only the field and the value.
            set { SetProperty(ref _verticalBundlesPerPallet, value, nameof(VerticalBundlesPerPallet)); }
        }

        public virtual Customer Customer { get; set; }
        public virtual Bom Bom { get; set; }
        public virtual Prototype FatherPrototype { get; set; }
        public virtual PaperType Outerliner { get; set; }
        public virtual PaperType LastInnerliner { get; set; }
        public virtual FluteDefinition FluteDefinition { get; set; }
        public virtual Quality Quality { get; set; }
        public virtual Destination Destination { get; set; }
        public virtual Quality ProductionQuality { get; set; }
        public virtual PrototypeValidation PrototypeValidation { get; set; }
        public virtual PrototypeType PrototypeType { get; set; }
        public virtual PalletType PalletType { get; set; }
        /// <summary>
        /// These ComboBoxItem lookups pair with WrappingTypeId and StrappingTypeId.
        /// </summary>
        public virtual ComboBoxItem WrappingTypeComboBoxItem { get; set; }
        public virtual ComboBoxItem StrappingTypeComboBoxItem { get; set; }

        #endregion

            


    }
}
