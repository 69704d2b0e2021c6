/*
 * Holds one material line of a tool routing as a BaseEntity subclass. It ties a tool (ToolId) and
 * a product (ProductId) to a decimal quantity, several lookup ids and two boolean options. Each
 * scalar value lives in a private field, and every public setter passes that field by ref to the
 * inherited SetProperty, so all writes go through one base-class path. Navigation properties at
 * the end hold related objects next to their ids.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ERP.Database
{
    public class ToolRoutingMaterial : BaseEntity
    {
        #region Properties
        /// <summary>
        /// Backing fields for the accessors below. In this class they are touched only by the
        /// getters and by the setters' SetProperty calls.
        /// </summary>
        private int _id;
        private int _toolId;
        private int _productId;
        private decimal _quantity;
        private int _typeId;
        /// <summary>
        /// CalculationBasisId and MeasureUnitId may hold null, while the other int ids read 0 until
        /// they are assigned.
        /// </summary>
        private int? _calculationBasisId;
        private int _materialTypeId;
        private int? _measureUnitId;
        private bool _shouldIncreaseConaiWeight;
        private bool _shouldCreateCharge;
        private bool _isDeleted;
        /// <summary>
        /// Both timestamps stay at DateTime.MinValue until something sets them.
        /// </summary>
        private DateTime _createdAt;
        private DateTime _updatedAt;
        #endregion

        #region Constructors
        /// <summary>
        /// The three flags already default to false as bool fields, but assigning them through the
        /// properties sends each starting value through SetProperty too.
        /// </summary>
        public ToolRoutingMaterial()
        {
            this.ShouldIncreaseConaiWeight = false;
            this.ShouldCreateCharge = false;
            this.IsDeleted = false;
        }
        #endregion

        #region Public Accessors
        /// <summary>
        ///     Gets or sets Id
        /// </summary>
        public override int Id
        { 
            // Id, IsDeleted, CreatedAt and UpdatedAt override BaseEntity members, so code holding
            // a BaseEntity reference reads and writes these fields.
            get { return _id; }
            set
            {
                SetProperty(ref _id, value);
            }
        }

        /// <summary>
        ///     Gets or sets ToolId
        /// </summary>
        public int ToolId
        { 
            get { return _toolId; }
            set
            {
                SetProperty(ref _toolId, value);
            }
        }

        /// <summary>
        ///     Gets or sets ProductId
        /// </summary>
        public int ProductId
        { 
            get { return _productId; }
            set
            {
                SetProperty(ref _productId, value);
            }
        }

        /// <summary>
        ///     Gets or sets Quantity
        /// </summary>
        public decimal Quantity
        { 
            get { return _quantity; }
            set
            {
                // This class puts no bound on Quantity: zero, negative or fractional values go
                // straight to SetProperty.
                SetProperty(ref _quantity, value);
            }
        }

        /// <summary>
        ///     Gets or sets TypeId
        /// </summary>
        public int TypeId
        { 
            get { return _typeId; }
            set
            {
                SetProperty(ref _typeId, value);
            }
        }

        /// <summary>
        ///     Gets or sets CalculationBasisId
        /// </summary>
        public int? CalculationBasisId
        { 
            get { return _calculationBasisId; }
            set
            {
                // Null is a valid value here because the backing field is nullable.
                SetProperty(ref _calculationBasisId, value);
            }
        }

        /// <summary>
        ///     Gets or sets MaterialTypeId
        /// </summary>
        public int MaterialTypeId
        { 
            get { return _materialTypeId; }
            set
            {
                SetProperty(ref _materialTypeId, value);
            }
        }

        /// <summary>
        ///     Gets or sets MeasureUnitId
        /// </summary>
        public int? MeasureUnitId
        { 
            get { return _measureUnitId; }
            set
            {
                SetProperty(ref _measureUnitId, value);
            }
        }

        /// <summary>
        ///     Gets or sets ShouldIncreaseConaiWeight
        /// </summary>
        public bool ShouldIncreaseConaiWeight
        { 
            get { return _shouldIncreaseConaiWeight; }
            set
            {
                SetProperty(ref _shouldIncreaseConaiWeight, value);
            }
        }

        /// <summary>
        ///     Gets or sets ShouldCreateCharge
        /// </summary>
        public bool ShouldCreateCharge
        { 
            get { return _shouldCreateCharge; }
            set
            {
                SetProperty(ref _shouldCreateCharge, value);
            }
        }

        /// <summary>
        ///     Gets or sets IsDeleted
        /// </summary>
        public override bool IsDeleted
        { 
            get { return _isDeleted; }
            set
            {
                SetProperty(ref _isDeleted, value);
            }
        }

        /// <summary>
        ///     Gets or sets CreatedAt
        /// </summary>
        public override DateTime CreatedAt
        { 
            get { return _createdAt; }
            set
            {
                SetProperty(ref _createdAt, value);
            }
        }

        /// <summary>
        ///     Gets or sets UpdatedAt
        /// </summary>
        public override DateTime UpdatedAt
        { 
            get { return _updatedAt; }
            set
            {
                SetProperty(ref _updatedAt, value);
            }
        }
        #endregion

        #region Virtual Properties
        /// <summary>
        /// These navigation properties are plain auto-properties with no backing field, so they
        /// skip SetProperty. Nothing in this class keeps them in step with TypeId, MaterialTypeId
        /// or CalculationBasisId.
        /// </summary>
        public virtual ComboBoxItem TypeIdComboBoxItem { get; set; }

        public virtual ComboBoxItem MaterialTypeIdComboBoxItem { get; set; }

        public virtual ComboBoxItem CalculationBasisIdComboBoxItem { get; set; }

        /// <summary>
        /// MeasureUnit sits beside the nullable MeasureUnitId. Setting one leaves the other
        /// unchanged here.
        /// </summary>
        public virtual MeasureUnit MeasureUnit { get; set; }

        public virtual Tool Tool { get; set; }

        /// <summary>
        /// Tool and Product are the object side of ToolId and ProductId. Code that changes an id
        /// must also update the matching object itself if both are read.
        /// </summary>
        public virtual Product Product { get; set; }
        #endregion
    }
}
