/*
 * Filter model for sales catalog rows that holds optional criteria as properties: a date range, an
 * active flag, lookup ids and sheet, tool, piece and box dimensions. Each setter stores its value
 * and raises a change notification under the property's own name. The effective and expiration
 * dates keep their order by storing null for a value that conflicts with the other date. The
 * constructor resets the dates, the flag and most ids, and leaves the size fields at their default
 * null.
 */
using ERP.Database;
using ERP.Domain;
using System;

namespace ERP.Core.Models {
    public class SalesCatalogRowFilterModel : BaseFilterModel<SalesCatalogRow, IGenericTable<ITableField>> {

        #region Members

        /// <summary>
        /// Effective and expiration dates bound the filter range. Neither setter lets one date
        /// cross the other.
        /// </summary>
        private DateTime? _effectiveDate;
        private DateTime? _expirationDate;
        private int? _destinationId;
        private int? _customerId;
        /// <summary>
        /// Plain bool with no unset state, unlike the nullable criteria around it. The constructor
        /// sets it to false.
        /// </summary>
        private bool _isActive;
        private int? _productId;
        private int? _productionQualityId;
        private int? _requestQualityId;
        private int? _customerStatisticalGroupId;
        private int? _fluteDefinitionId;
        private int? _fefcoBoxId;
        /// <summary>
        /// Sheet, tool and piece sizes, the tolerance and the three external and three internal box
        /// dimensions are nullable ints with no range checks, so any int or null is accepted.
        /// </summary>
        private int? _sheetLength;
        private int? _sheetWidth;
        private int? _toolWidth;
        private int? _toolLength;
        private int? _pieceWidth;
        private int? _pieceLength;
        private int? _tollerance;
        private int? _externalDimension1;
        private int? _externalDimension2;
        private int? _externalDimension3;
        private int? _internalDimension1;
        private int? _internalDimension2;
        private int? _internalDimension3;
        private int? _salesAgentId;
        private int? _productStatusId;


        #endregion

        #region Properties

        public DateTime? EffectiveDate {
            get { return _effectiveDate; }
            set {
                // The effective date is kept only if no expiration date is set or the value is not
                // after it. Example: ExpirationDate 31 May and EffectiveDate 1 June stores null,
                // and a null value is always stored as null. To move the range later, set
                // ExpirationDate first.
                _effectiveDate = ExpirationDate == null || value != null && value <= ExpirationDate ? value : null;
                NotifyPropertyChanged("EffectiveDate");
            }
        }

        public DateTime? ExpirationDate {
            get { return _expirationDate; }
            set {
                // Mirrors the effective-date rule. A value earlier than EffectiveDate is stored as
                // null, and an equal date is accepted, which gives a one-day range.
                _expirationDate = EffectiveDate == null || value != null && value >= EffectiveDate ? value : null;
                NotifyPropertyChanged("ExpirationDate");
            }
        }

        /// <summary>
        /// From here on, each id setter stores the value unchanged, with no check that the id
        /// exists. Null means that criterion is unset.
        /// </summary>
        public int? DestinationId {
            get { return _destinationId; }
            set {
                _destinationId = value;
                NotifyPropertyChanged("DestinationId");
            }
        }

        public int? CustomerId {
            get { return _customerId; }
            set {
                _customerId = value;
                NotifyPropertyChanged("CustomerId");
            }
        }

        /// <summary>
        /// Notification names are string literals, so renaming a property also needs a change to
        /// its string, or bound views stop updating.
        /// </summary>
        public bool IsActive {
            get { return _isActive; }
            set {
                _isActive = value;
                NotifyPropertyChanged("IsActive");
            }
        }

        public int? ProductId {
            get { return _productId; }
            set {
                _productId = value;
                NotifyPropertyChanged("ProductId");
            }
        }

        public int? ProductionQualityId {
            get { return _productionQualityId; }
            set {
                _productionQualityId = value;
                NotifyPropertyChanged("ProductionQualityId");
            }
        }

        public int? RequestQualityId {
            get { return _requestQualityId; }
            set {
                _requestQualityId = value;
                NotifyPropertyChanged("RequestQualityId");
            }
        }

        public int? CustomerStatisticalGroupId {
            get { return _customerStatisticalGroupId; }
            set {
                _customerStatisticalGroupId = value;
                NotifyPropertyChanged("CustomerStatisticalGroupId");
            }
        }

        public int? FluteDefinitionId {
            get { return _fluteDefinitionId; }
            set {
                _fluteDefinitionId = value;
                NotifyPropertyChanged("FluteDefinitionId");
            }
        }

        public int? FefcoBoxId {
            get { return _fefcoBoxId; }
            set {
                _fefcoBoxId = value;
                NotifyPropertyChanged("FefcoBoxId");
            }
        }

        /// <summary>
        /// Sheet size pair. The setter does not compare length with width, so either can be larger.
        /// </summary>
        public int? SheetLength {
            get { return _sheetLength; }
            set {
                _sheetLength = value;
                NotifyPropertyChanged("SheetLength");
            }
        }

        public int? SheetWidth {
            get { return _sheetWidth; }
            set {
                _sheetWidth = value;
                NotifyPropertyChanged("SheetWidth");
            }
        }

        public int? ToolWidth {
            get { return _toolWidth; }
            set {
                _toolWidth = value;
                NotifyPropertyChanged("ToolWidth");
            }
        }

        public int? ToolLength {
            get { return _toolLength; }
            set {
                _toolLength = value;
                NotifyPropertyChanged("ToolLength");
            }
        }

        public int? PieceWidth {
            get { return _pieceWidth; }
            set {
                _pieceWidth = value;
                NotifyPropertyChanged("PieceWidth");
            }
        }

        public int? PieceLength {
            get { return _pieceLength; }
            set {
                _pieceLength = value;
                NotifyPropertyChanged("PieceLength");
            }
        }

        /// <summary>
        /// Tolerance is stored as given and is not applied to any dimension here.
        /// </summary>
        public int? Tollerance {
            get { return _tollerance; }
            set {
                _tollerance = value;
                NotifyPropertyChanged("Tollerance");
            }
        }

        /// <summary>
        /// Each of the external and internal dimension triples is stored independently. The setters
        /// do not link the two sets.
        /// </summary>
        public int? ExternalDimension1 {
            get { return _externalDimension1; }
            set {
                _externalDimension1 = value;
                NotifyPropertyChanged("ExternalDimension1");
            }
        }

        public int? ExternalDimension2 {
            get { return _externalDimension2; }
            set {
                _externalDimension2 = value;
                NotifyPropertyChanged("ExternalDimension2");
            }
        }

        public int? ExternalDimension3 {
            get { return _externalDimension3; }
            set {
                _externalDimension3 = value;
                NotifyPropertyChanged("ExternalDimension3");
            }
        }

        public int? InternalDimension1 {
            get { return _internalDimension1; }
            set {
                _internalDimension1 = value;
                NotifyPropertyChanged("InternalDimension1");
            }
        }

        public int? InternalDimension2 {
            get { return _internalDimension2; }
            set {
                _internalDimension2 = value;
                NotifyPropertyChanged("InternalDimension2");
            }
        }

        public int? InternalDimension3 {
            get { return _internalDimension3; }
            set {
                _internalDimension3 = value;
                NotifyPropertyChanged("InternalDimension3");
            }
        }

        public int? SalesAgentId {
            get { return _salesAgentId; }
            set {
                _salesAgentId = value;
                NotifyPropertyChanged("SalesAgentId");
            }
        }

        public int? ProductStatusId {
            get { return _productStatusId; }
            set {
                _productStatusId = value;
                NotifyPropertyChanged("ProductStatusId");
            }
        }
        #endregion
        /// <summary>
        /// Assignments go through the setters, so each one raises a notification during
        /// construction. EffectiveDate is cleared before ExpirationDate, and the expiration setter
        /// then sees a null effective date and accepts null.
        /// </summary>
        public SalesCatalogRowFilterModel(SalesCatalogRow entity = null) : base(entity ?? new SalesCatalogRow()) {
            EffectiveDate = null;
            ExpirationDate = null;
            // Explicitly false, the same as the field default. The toggle still raises its
            // notification here.
            IsActive = false;
            DestinationId = null;
            CustomerId = null;
            ProductId = null;
            RequestQualityId = null;
            ProductionQualityId = null;
            CustomerStatisticalGroupId = null;
            // FluteDefinitionId and FefcoBoxId are reset with the other ids. The size and
            // dimension properties are not reset here and keep their default null.
            FefcoBoxId = null;
            FluteDefinitionId = null;
            SalesAgentId = null;
            ProductStatusId = null;
        }

    }
}
