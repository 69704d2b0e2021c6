/*
 * Defines a status that a bill of materials can be in. A status has a code, description and
 * colour, a default marker, and permission flags for estimates, quotes, production orders and
 * material preorders. It also has pre-production and prototype flags and a required link to a
 * product status. Every scalar property reads its private field and writes through BaseEntity's
 * SetProperty. The single navigation property is an auto-property set from outside.
 */
using System;
using System.ComponentModel;

// ---------------------------------------------------------------------------------------
// Tipologia di Stati in cui può essere la Bom stessa
// ---------------------------------------------------------------------------------------
namespace ERP.Database
{
    public class BomStatus : BaseEntity
    {
        #region Entity fields

        private int _id;
        private string _code;
        private string _description;
        /// <summary>
        /// Each instance holds its own IsDefault flag. Nothing in this class checks whether another
        /// status is also marked as default.
        /// </summary>
        private bool _isDefault;
        private bool _canOpenEstimate;
        private bool _canCreateQuote;
        private bool _canCreateProductionOrder;
        private bool _isDeleted;
        private DateTime _createdAt;
        private DateTime _updatedAt;
        /// <summary>
        /// ProductStatusId is non-nullable, so every status carries a product status key, which
        /// reads 0 until assigned. ProductStatus is the object reference that sits beside it.
        /// </summary>
        private int _productStatusId;
        private bool _canPreorderMaterials;
        private bool _isPreProduction;
        private bool _availableInPrototypes;
        /// <summary>
        /// Color is kept as a plain string with no format check, so any text assigned is stored as
        /// is.
        /// </summary>
        private string _color;

        #endregion

        #region Constructor
        
        public BomStatus()
        {
            // Only four of the eight bool properties are assigned here. IsDefault,
            // CanOpenEstimate, CanCreateQuote and CanCreateProductionOrder keep their field
            // default without passing through SetProperty. Either way, every flag starts at false.
            IsDeleted = false;
            CanPreorderMaterials = false;
            IsPreProduction = false;
            AvailableInPrototypes = false;
        }

        #endregion

        #region Entity properties

        public override int Id
        {
            get { return _id; }
            set { SetProperty(ref _id, value); }
        }

        public string Code
        {
            get { return _code; }
            set { SetProperty(ref _code, value); }
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value); }
        }

        public bool IsDefault
        {
            get { return _isDefault; }
            set { SetProperty(ref _isDefault, value); }
        }

        public bool CanOpenEstimate
        {
            get { return _canOpenEstimate; }
            set { SetProperty(ref _canOpenEstimate, value); }
        }

        public bool CanCreateQuote
        {
            get { return _canCreateQuote; }
            set { SetProperty(ref _canCreateQuote, value); }
        }

        public bool CanCreateProductionOrder
        {
            get { return _canCreateProductionOrder; }
            set { SetProperty(ref _canCreateProductionOrder, value); }
        }

        public override bool IsDeleted
        {
            get { return _isDeleted; }
            set { SetProperty(ref _isDeleted, value); }
        }

        public override DateTime CreatedAt
        {
            get { return _createdAt; }
            set { SetProperty(ref _createdAt, value); }
        }

        public override DateTime UpdatedAt
        {
            get { return _updatedAt; }
            set { SetProperty(ref _updatedAt, value); }
        }

        public int ProductStatusId
        {
            get { return _productStatusId; }
            set { SetProperty(ref _productStatusId, value); }
        }

        public bool CanPreorderMaterials
        {
            get { return _canPreorderMaterials; }
            set { SetProperty(ref _canPreorderMaterials, value); }
        }

        public bool IsPreProduction
        {
            get { return _isPreProduction; }
            set { SetProperty(ref _isPreProduction, value); }
        }

        public bool AvailableInPrototypes
        {
            get { return _availableInPrototypes; }
            set { SetProperty(ref _availableInPrototypes, value); }
        }

        public string Color
        {
            get { return _color; }
            set { SetProperty(ref _color, value); }
        }

        #endregion

        #region Navigation properties

        public virtual ProductStatus ProductStatus { get; set; }

        #endregion
    }
}
