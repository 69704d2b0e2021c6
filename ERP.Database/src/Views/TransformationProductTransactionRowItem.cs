/*
 * Holds one row of a transformation product transaction as a flat record. It carries text for the
 * production order, product and group, three dimensions, main and alternative quantities with
 * their unit descriptions, three waste slots, lot and Udc flags, and ids of related records. Each
 * value sits in a private field behind a plain getter and setter, so no quantity or weight is
 * worked out here. The row points to its transaction through both
 * TransformationProductTransactionId and the virtual TransformationProductTransactionItem, and
 * nothing keeps the two in step.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace ERP.Database.Views
{
    public class TransformationProductTransactionRowItem : BaseViewItem
    {
        private int _id;
        /// <summary>
        /// RowNumber is stored as given; nothing here keeps row numbers unique or in sequence
        /// within a transaction.
        /// </summary>
        private int _rowNumber;
        private String _productionOrder;
        private String _productionOrderCustomer;
        private String _productGroupDescription;
        private String _product;
        private String _productCategoryDescription;
        private String _description1;
        private String _description2;
        private String _description3;
        /// <summary>
        /// The three dimensions are plain decimals that read 0 when unset, so a 0 cannot be told
        /// apart from a missing value.
        /// </summary>
        private Decimal _dimension1;
        private Decimal _dimension2;
        private Decimal _dimension3;
        private Int32 _decimalsNumber;
        private Decimal _mainQuantity;
        private Decimal _alternativeQuantity;
        private String _mainMeasureUnitDescription;
        private String _alternativeMeasureUnitDescription;
        /// <summary>
        /// UdcNumber is a plain int that reads 0 when unset, whatever IsUdcHandled says.
        /// </summary>
        private Int32 _udcNumber;
        /// <summary>
        /// Each waste slot pairs a text with a nullable quantity, and the two are set
        /// independently, so one can be present while the other is null.
        /// </summary>
        private String _firstWaste;
        private String _secondWaste;
        private String _thirdWaste;
        private Decimal? _firstWasteQuantity;
        private Decimal? _secondWasteQuantity;
        private Decimal? _thirdWasteQuantity;
        private String _supplierLot;
        /// <summary>
        /// Both flags are false on a new instance, and nothing here requires SupplierLot to be
        /// filled when IsSupplierLotNeeded is true.
        /// </summary>
        private Boolean _isSupplierLotNeeded;
        private Boolean _isUdcHandled;
        private String _certification;
        private String _declaration;
        private Int32 _transformationProductTransactionId;
        /// <summary>
        /// ProductionOrderRowId and ProductGroupId are nullable and can be null, while ProductId is
        /// a plain int that reads 0 until set.
        /// </summary>
        private Int32? _productionOrderRowId;
        private Int32? _productGroupId;
        private Int32 _productId;
        /// <summary>
        /// RealWeight is nullable, so null means no weight was given, which differs from a weight
        /// of 0.
        /// </summary>
        private Decimal? _realWeight;
        public override Int32 Id { get { return this._id; } set { this._id = value; } }
        public Int32 RowNumber { get => _rowNumber; set => _rowNumber = value; }
        public String ProductionOrder { get => _productionOrder; set => _productionOrder = value; }
        public String ProductionOrderCustomer { get => _productionOrderCustomer; set => _productionOrderCustomer = value; }
        public String ProductGroupDescription { get => _productGroupDescription; set => _productGroupDescription = value; }
        public String Product { get => _product; set => _product = value; }
        public String ProductCategoryDescription { get => _productCategoryDescription; set => _productCategoryDescription = value; }
        public String Description1 { get => _description1; set => _description1 = value; }
        public String Description2 { get => _description2; set => _description2 = value; }
        public String Description3 { get => _description3; set => _description3 = value; }
        public Decimal Dimension1 { get => _dimension1; set => _dimension1 = value; }
        public Decimal Dimension2 { get => _dimension2; set => _dimension2 = value; }
        public Decimal Dimension3 { get => _dimension3; set => _dimension3 = value; }
        /// <summary>
        /// DecimalsNumber is stored next to the quantities, but nothing here rounds MainQuantity or
        /// AlternativeQuantity to it.
        /// </summary>
        public Int32 DecimalsNumber { get => _decimalsNumber; set => _decimalsNumber = value; }

        /// <summary>
        /// MainQuantity and AlternativeQuantity are separate values; setting one neither converts
        /// nor updates the other.
        /// </summary>
        public Decimal MainQuantity { get => _mainQuantity; set => _mainQuantity = value; }


        public Decimal AlternativeQuantity { get => _alternativeQuantity; set => _alternativeQuantity = value; }
        public String MainMeasureUnitDescription { get => _mainMeasureUnitDescription; set => _mainMeasureUnitDescription = value; }
        public String AlternativeMeasureUnitDescription { get => _alternativeMeasureUnitDescription; set => _alternativeMeasureUnitDescription = value; }
        public Int32 UdcNumber { get => _udcNumber; set => _udcNumber = value; }
        public String FirstWaste { get => _firstWaste; set => _firstWaste = value; }
        public String SecondWaste { get => _secondWaste; set => _secondWaste = value; }
        public String ThirdWaste { get => _thirdWaste; set => _thirdWaste = value; }
        public Decimal? FirstWasteQuantity { get => _firstWasteQuantity; set => _firstWasteQuantity = value; }
        public Decimal? SecondWasteQuantity { get => _secondWasteQuantity; set => _secondWasteQuantity = value; }
        public Decimal? ThirdWasteQuantity { get => _thirdWasteQuantity; set => _thirdWasteQuantity = value; }
        public String SupplierLot { get => _supplierLot; set => _supplierLot = value; }
        public Boolean IsSupplierLotNeeded { get => _isSupplierLotNeeded; set => _isSupplierLotNeeded = value; }
        public Boolean IsUdcHandled { get => _isUdcHandled; set => _isUdcHandled = value; }
        public String Certification { get => _certification; set => _certification = value; }
        public String Declaration { get => _declaration; set => _declaration = value; }
        public Int32 TransformationProductTransactionId { get => _transformationProductTransactionId; set => _transformationProductTransactionId = value; }
        public Int32? ProductionOrderRowId { get => _productionOrderRowId; set => _productionOrderRowId = value; }
        public Int32? ProductGroupId { get => _productGroupId; set => _productGroupId = value; }
        public Int32 ProductId { get => _productId; set => _productId = value; }
        public Decimal? RealWeight { get => _realWeight; set => _realWeight = value; }
        public virtual TransformationProductTransactionItem TransformationProductTransactionItem { get; set; }
    }
}
