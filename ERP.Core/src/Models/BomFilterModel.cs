/*
 * Holds the criteria a user can set for filtering Bom records: nullable ids for related records, a
 * flag for sheets-order boms, and nullable integer sizes and a tolerance. Each property has a
 * plain backing field. Its setter stores the value and then calls NotifyPropertyChanged with the
 * property's own name, so every change to a criterion is announced as soon as it is made. The
 * constructor hands a Bom to the base filter model, creating a new one when none is given, and
 * then resets the id and flag criteria through their setters. No criterion is checked or applied
 * to a query in this class; it only holds and announces them.
 */
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    /// <summary>
    /// Derives from BaseFilterModel with Bom as the entity type, so the base receives the Bom
    /// passed to the constructor.
    /// </summary>
    public class BomFilterModel : BaseFilterModel<Bom, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Id criteria are int?, so each one can be left null; 0 and negative numbers are stored
        /// exactly as given, since no setter checks its value.
        /// </summary>
        private int? _customerId;
        private int? _productId;
        private int? _cutterId;
        private int? _productionQualityId;
        private int? _requestQualityId;
        private int? _bomStatusId;

        /// <summary>
        /// The only criterion that cannot be null; it is false until set, both by the field default
        /// and by the constructor.
        /// </summary>
        private bool _showSheetsOrderBoms;

        /// <summary>
        /// Size criteria are nullable integers like the ids. None of them is reset in the
        /// constructor, so they start null only because that is the default of an int? field.
        /// </summary>
        private int? _sheetLength;
        private int? _sheetWidth;
        private int? _toolWidth;
        private int? _toolLength;
        private int? _pieceWidth;
        private int? _pieceLength;
        /// <summary>
        /// Tolerance value, spelled as the code spells it. It is held separately from the sizes,
        /// and nothing in this class combines it with them.
        /// </summary>
        private int? _tollerance;
        private int? _externalDimension1;
        private int? _externalDimension2;
        private int? _externalDimension3;
        private int? _internalDimension1;
        private int? _internalDimension2;
        private int? _internalDimension3;
        private int? _fluteId;
        private int? _fefcoBoxId;

        public int? CustomerId
        {
            get
            {
                return _customerId;
            }

            // Every setter in this class follows this shape: assign, then notify. There is no
            // check that the value changed, so assigning the current value again still sends a
            // notification.
            set
            {
                _customerId = value;

                // nameof keeps the notified name in step with the property name if the property is
                // ever renamed.
                NotifyPropertyChanged(nameof(CustomerId));
            }
        }

        public int? ProductId
        {
            get
            {
                return _productId;
            }

            set
            {
                _productId = value;

                NotifyPropertyChanged(nameof(ProductId));
            }
        }

        public int? CutterId
        {
            get
            {
                return _cutterId;
            }

            set
            {
                _cutterId = value;

                NotifyPropertyChanged(nameof(CutterId));
            }
        }

        public int? ProductionQualityId
        {
            get
            {
                return _productionQualityId;
            }

            set
            {
                _productionQualityId = value;

                NotifyPropertyChanged(nameof(ProductionQualityId));
            }
        }

        public int? RequestQualityId
        {
            get
            {
                return _requestQualityId;
            }

            set
            {
                _requestQualityId = value;

                NotifyPropertyChanged(nameof(RequestQualityId));
            }
        }

        public int? BomStatusId
        {
            get
            {
                return _bomStatusId;
            }

            set
            {
                _bomStatusId = value;

                NotifyPropertyChanged(nameof(BomStatusId));
            }
        }

        public bool ShowSheetsOrderBoms
        {
            get
            {
                return _showSheetsOrderBoms;
            }

            set
            {
                _showSheetsOrderBoms = value;

                NotifyPropertyChanged(nameof(ShowSheetsOrderBoms));
            }
        }

        public int? SheetLength
        {
            get
            {
                return _sheetLength;
            }

            set
            {
                _sheetLength = value;

                NotifyPropertyChanged(nameof(SheetLength));
            }
        }

        public int? SheetWidth
        {
            get
            {
                return _sheetWidth;
            }

            set
            {
                _sheetWidth = value;

                NotifyPropertyChanged(nameof(SheetWidth));
            }
        }

        public int? ToolWidth
        {
            get
            {
                return _toolWidth;
            }

            set
            {
                _toolWidth = value;

                NotifyPropertyChanged(nameof(ToolWidth));
            }
        }

        public int? ToolLength
        {
            get
            {
                return _toolLength;
            }

            set
            {
                _toolLength = value;

                NotifyPropertyChanged(nameof(ToolLength));
            }
        }

        public int? PieceWidth
        {
            get
            {
                return _pieceWidth;
            }

            set
            {
                _pieceWidth = value;

                NotifyPropertyChanged(nameof(PieceWidth));
            }
        }

        public int? PieceLength
        {
            get
            {
                return _pieceLength;
            }

            set
            {
                _pieceLength = value;

                NotifyPropertyChanged(nameof(PieceLength));
            }
        }

        /// <summary>
        /// The public name keeps the spelling Tollerance, and nameof sends exactly that string, so
        /// anything binding to this property by name must use the same spelling.
        /// </summary>
        public int? Tollerance
        {
            get
            {
                return _tollerance;
            }

            set
            {
                _tollerance = value;

                NotifyPropertyChanged(nameof(Tollerance));
            }
        }

        public int? ExternalDimension1
        {
            get
            {
                return _externalDimension1;
            }

            set
            {
                _externalDimension1 = value;

                NotifyPropertyChanged(nameof(ExternalDimension1));
            }
        }

        public int? ExternalDimension2
        {
            get
            {
                return _externalDimension2;
            }

            set
            {
                _externalDimension2 = value;

                NotifyPropertyChanged(nameof(ExternalDimension2));
            }
        }

        public int? ExternalDimension3
        {
            get
            {
                return _externalDimension3;
            }

            set
            {
                _externalDimension3 = value;

                NotifyPropertyChanged(nameof(ExternalDimension3));
            }
        }

        public int? InternalDimension1
        {
            get
            {
                return _internalDimension1;
            }

            set
            {
                _internalDimension1 = value;

                NotifyPropertyChanged(nameof(InternalDimension1));
            }
        }

        public int? InternalDimension2
        {
            get
            {
                return _internalDimension2;
            }

            set
            {
                _internalDimension2 = value;

                NotifyPropertyChanged(nameof(InternalDimension2));
            }
        }

        public int? InternalDimension3
        {
            get
            {
                return _internalDimension3;
            }

            set
            {
                _internalDimension3 = value;

                NotifyPropertyChanged(nameof(InternalDimension3));
            }
        }

        public int? FluteId
        {
            get
            {
                return _fluteId;
            }

            set
            {
                _fluteId = value;

                NotifyPropertyChanged(nameof(FluteId));
            }
        }

        /// <summary>
        /// FluteId and FefcoBoxId are the last two id criteria, and the constructor resets them
        /// along with the other ids.
        /// </summary>
        public int? FefcoBoxId
        {
            get
            {
                return _fefcoBoxId;
            }

            set 
            {
                _fefcoBoxId = value;

                NotifyPropertyChanged(nameof(FefcoBoxId));
            }
        }

        /// <summary>
        /// A null argument is replaced with a fresh Bom before the base constructor runs, so the
        /// base never receives null from this constructor.
        /// </summary>
        public BomFilterModel(Bom entity = null) : base(entity ?? new Bom())
        {
            // The resets go through the setters rather than the fields, so each one sends its
            // change notification during construction. The values assigned equal the field
            // defaults, so the resulting state matches a model built without these lines.
            CustomerId = null;
            CutterId = null; 
            ProductId = null;
            RequestQualityId = null;
            ProductionQualityId = null;
            BomStatusId = null;
            // The flag is reset to false the same way, which again raises a notification.
            ShowSheetsOrderBoms = false;
            FluteId = null;
            FefcoBoxId = null;
        }
    }
}
