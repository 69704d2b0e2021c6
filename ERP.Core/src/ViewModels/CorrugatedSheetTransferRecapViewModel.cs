/*
 * Summarises a group of corrugated sheet transfers that share sheet width, length, quality and
 * certification. It exposes the summed selected quantity and a quantity-weighted value per unit.
 * Quality and Certification are read from the database by id, each time through a short-lived
 * context on the selected connection string.
 */
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Core.ViewModels {
    public class CorrugatedSheetTransferRecapViewModel : BaseViewModel {
        private List<CorrugatedSheetTransferViewModel> _corrugatedSheetTransferViewModels;
        private Quality _quality;

        public List<CorrugatedSheetTransferViewModel> CorrugatedSheetTransferViewModels {
            get {
                // Created on first read, so callers never get null even before a list is assigned.
                if (_corrugatedSheetTransferViewModels == null) {
                    _corrugatedSheetTransferViewModels = new List<CorrugatedSheetTransferViewModel>();
                }

                return _corrugatedSheetTransferViewModels;
            }

            set {
                _corrugatedSheetTransferViewModels = value;
                NotifyPropertyChanged(nameof(CorrugatedSheetTransferViewModels));
            }
        }

        public CorrugatedSheetTransferViewModel FirstCorrugatedSheetTransferViewModel => CorrugatedSheetTransferViewModels.FirstOrDefault();

        public decimal SheetWidth { get; set; }

        public decimal SheetLength { get; set; }

        public int QualityId { get; set; }

        private int? _certificationId { get; set; }

        public int? CertificationId {
            get {
                return _certificationId;
            }

            set {
                _certificationId = value;
                NotifyPropertyChanged(nameof(CertificationId));
                NotifyPropertyChanged(nameof(Certification));
            }
        }

        public Quality Quality {
            get {
                if (_quality == null) {
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString)) {
                        // The cast lets the nullable IsNullOrZero extension guard the query. When
                        // it reports no id, nothing is cached and the lookup runs again on the
                        // next read. A found Quality stays cached after that.
                        if (!((int?)QualityId).IsNullOrZero()) {
                            _quality = dbContext.Qualities.First(x => x.Id == QualityId);
                        }
                    }
                }

                return _quality;
            }
        }

        public Certification Certification {
            get {
                // Nothing is cached, so every read opens a new context and queries again. The
                // CertificationId setter raises a change for this property so bindings read it
                // again.
                if (!CertificationId.IsNullOrZero()) {
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString)) {
                        var certification = dbContext.Certifications.First(x => x.Id == CertificationId);
                        return certification;
                    }
                }

                return null;
            }
        }

        public decimal SelectedQuantity => CorrugatedSheetTransferViewModels.Sum(x => x.SelectedQuantity);
        public decimal ValuePerUnit {
            get {
                // Weighted average: quantities 10 at 2 and 30 at 4 give total 20 + 120 = 140.
                var total = CorrugatedSheetTransferViewModels.Sum(x => x.SelectedQuantity * x.ValuePerUnit);

                // A zero total returns 0 early, which also covers an empty list, where
                // SelectedQuantity is 0.
                if (total == 0)
                    return total;

                // Continuing the example, 140 / 40 = 3.5.
                return total / SelectedQuantity;

            }
        }
    }
}
