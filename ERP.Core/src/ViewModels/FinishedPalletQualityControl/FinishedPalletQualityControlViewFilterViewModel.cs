/*
 * Defines the filter state for a finished-pallet quality control list of PalletItem rows and turns
 * it into a list of filterable fields. The product, customer and production-order-row ids and a
 * start/end date range are set from the advanced filter control, which receives this view model.
 * Free-text fields all match the shared MixedFilterString with Contains. Id and date fields apply
 * only while their value is set. The remaining entries are yes/no toggles paired in the "Outbound"
 * and "Validation" groups. The field list is built once on first read and then reused.
 */
using ERP.Database.Views;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using ERP.Core.UserControls.FinishedPalletQualityControl;

namespace ERP.Core.ViewModels.FinishedPalletQualityControl
{
    /// <summary>
    /// Filter view model for PalletItem rows; the filter action is passed to the base class, and
    /// the fields below are read from there.
    /// </summary>
    public class FinishedPalletQualityControlViewFilterViewModel : BaseViewFilterViewModel<PalletItem>
    {
        #region Private fields

        /// <summary>
        /// Built on the first read of FilterableFields. Its lambdas read this instance's properties
        /// each time they run, so later changes to the ids, dates or MixedFilterString take effect
        /// without rebuilding the list.
        /// </summary>
        private List<FilterableViewField<PalletItem>> _filterableFields;
        /// <summary>
        /// Created on the first read of AdvancedFilter and returned on every later read.
        /// </summary>
        private UserControl _advancedFilter;

        #endregion

        #region Public properties

        #region Commons

        /// <summary>
        /// Read only by the product field, whose condition skips it when IsNullOrZero is true.
        /// </summary>
        private int? _productId;
        public int? ProductId
        {
            get => _productId;
            set
            {
                _productId = value;
                NotifyPropertyChanged(nameof(ProductId));
            }
        }

        /// <summary>
        /// Read only by the customer field, which compares it with the pallet's
        /// ProductionCustomerId.
        /// </summary>
        private int? _customerId;
        public int? CustomerId
        {
            get => _customerId;
            set
            {
                _customerId = value;
                NotifyPropertyChanged(nameof(CustomerId));
            }
        }

        /// <summary>
        /// Read only by the production-order-row field, which matches the pallet's
        /// ProductionOrderRowId exactly.
        /// </summary>
        private int? _productionOrderRowId;
        public int? ProductionOrderRowId
        {
            get => _productionOrderRowId;
            set
            {
                _productionOrderRowId = value;
                NotifyPropertyChanged(nameof(ProductionOrderRowId));
            }
        }

        #endregion

        #region Other dates filtering

        private DateTime? _startDate;
        public DateTime? StartDate
        {
            get => _startDate;
            set
            {
                // The value is kept only when no end date is set, or when it is non-null and not
                // after EndDate; otherwise null is stored. For example, with EndDate 10 March,
                // setting 12 March stores null, while 5 March is kept. With no end date, any
                // value, including null, is stored as given.
                _startDate = EndDate == null || (value != null && value <= EndDate) ? value : null;
                NotifyPropertyChanged(nameof(StartDate));
            }
        }
        private DateTime? _endDate;
        public DateTime? EndDate
        {
            get => _endDate;
            set
            {
                // This mirrors StartDate: the value is kept only when no start date is set, or
                // when it is non-null and not before StartDate. With StartDate 5 March, setting 1
                // March stores null and 20 March is kept, so a range set through these setters
                // never ends up inverted.
                _endDate = StartDate == null || (value != null && value >= StartDate) ? value : null;
                NotifyPropertyChanged(nameof(EndDate));
            }
        }

        #endregion

        /// <summary>
        /// Each entry pairs a condition saying whether the field applies with a predicate on one
        /// pallet, plus a localized label. Entries built without a condition are the grouped
        /// toggles. Entries marked isAdvanced are the ones driven by the advanced filter state
        /// rather than the shared text.
        /// </summary>
        public override List<FilterableViewField<PalletItem>> FilterableFields
        {
            get
            {
                if (_filterableFields == null)
                {
                    // Text entries all test the same MixedFilterString, each against a different
                    // pallet column. The description entry matches if any of the three
                    // descriptions contains the text. The toggle pairs under "Outbound" and
                    // "Validation" test opposite values of HasBeenDownloaded and of whether
                    // CQControlId is set. The two date entries bound OutboundDocumentDate from
                    // below and from above.
                    _filterableFields = new List<FilterableViewField<PalletItem>>
                    {
                        new FilterableViewField<PalletItem>(
                            () => !String.IsNullOrEmpty(MixedFilterString),
                            pallet => pallet.Sscc.Contains(MixedFilterString),
                            App.Resources.GetByKey("Entities.Pallet.Properties.Sscc.Label")
                        ),
                        new FilterableViewField<PalletItem>(
                            () => !String.IsNullOrEmpty(MixedFilterString),
                            pallet => pallet.FormattedProductionOrderDocumentNumber.Contains(MixedFilterString),
                            App.Resources.GetByKey("Entities.ProductionOrderRow.Properties.OrderDocumentNumber.Label")
                        ),
                        new FilterableViewField<PalletItem>(
                            () => !ProductId.IsNullOrZero(),
                            pallet => pallet.ProductId == ProductId,
                            App.Resources.GetByKey("Entities.Product.Properties.Product.Label"),
                            isActive: true,
                            isAdvanced: true
                        ),
                        new FilterableViewField<PalletItem>(
                            () => !String.IsNullOrEmpty(MixedFilterString),
                            pallet => pallet.ProductCode.Contains(MixedFilterString),
                            App.Resources.GetByKey("Entities.Product.Properties.Code.Label")
                        ),
                        new FilterableViewField<PalletItem>(
                            () => !String.IsNullOrEmpty(MixedFilterString),
                            pallet => pallet.ProductDescription1.Contains(MixedFilterString) ||
                                pallet.ProductDescription2.Contains(MixedFilterString) ||
                                pallet.ProductDescription3.Contains(MixedFilterString),
                            App.Resources.GetByKey("Entities.Bom.ProductFilter.Label")
                        ),
                        new FilterableViewField<PalletItem>(
                            () => !CustomerId.IsNullOrZero(),
                            pallet => pallet.ProductionCustomerId == CustomerId,
                            App.Resources.GetByKey("Entities.Default.Properties.Customer.Label"),
                            isActive: true,
                            isAdvanced: true
                        ),
                        new FilterableViewField<PalletItem>(
                            () => !ProductionOrderRowId.IsNullOrZero(),
                            pallet => pallet.ProductionOrderRowId == ProductionOrderRowId,
                            App.Resources.GetByKey("EntityTypes.ProductionOrderRow.Label"),
                            isActive: true,
                            isAdvanced: true
                        ),
                        new FilterableViewField<PalletItem>(
                            () => !String.IsNullOrEmpty(MixedFilterString),
                            pallet => pallet.CustomerCode.Contains(MixedFilterString),
                            App.Resources.GetByKey("Entities.Customer.Properties.CustomerCode.Label")
                        ),
                        new FilterableViewField<PalletItem>(
                            () => !String.IsNullOrEmpty(MixedFilterString),
                            pallet => pallet.CustomerName1.Contains(MixedFilterString),
                            App.Resources.GetByKey("Entities.Customer.Properties.Name1.Label")
                        ),
                        new FilterableViewField<PalletItem>(
                            pallet => pallet.HasBeenDownloaded == true,
                            App.Resources.GetByKey("Entities.FinishedPalletQualityControl.Properties.ShowDownloaded.Label"),
                            isActive: true,
                            isAdvanced: true,
                            group: "Outbound"
                        ),
                        new FilterableViewField<PalletItem>(
                            pallet => pallet.HasBeenDownloaded == false,
                            App.Resources.GetByKey("Entities.FinishedPalletQualityControl.Properties.ShowNotDownloaded.Label"),
                            isActive: true,
                            isAdvanced: true,
                            group: "Outbound"
                        ),
                        new FilterableViewField<PalletItem>(
                            pallet => pallet.CQControlId != null,
                            App.Resources.GetByKey("Entities.FinishedPalletQualityControl.Properties.ShowValidated.Label"),
                            isActive: true,
                            isAdvanced: true,
                            group: "Validation"
                        ),
                        new FilterableViewField<PalletItem>(
                            pallet => pallet.CQControlId == null,
                            App.Resources.GetByKey("Entities.FinishedPalletQualityControl.Properties.ShowNotValidated.Label"),
                            isActive: true,
                            isAdvanced: true,
                            group: "Validation"
                        ),
                        new FilterableViewField<PalletItem>(
                            () => !String.IsNullOrEmpty(MixedFilterString),
                            pallet => pallet.OutboundDocumentNumber.Contains(MixedFilterString),
                            App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentNumber.Label")
                        ),
                        new FilterableViewField<PalletItem>(
                            () => StartDate.HasValue,
                            pallet => StartDate == null || (StartDate != null && pallet.OutboundDocumentDate >= StartDate),
                            App.Resources.GetByKey("Entities.Default.Properties.From.Label"),
                            isActive: true,
                            isAdvanced: true
                        ),
                        new FilterableViewField<PalletItem>(
                            () => EndDate.HasValue,
                            pallet => EndDate == null || (EndDate != null && pallet.OutboundDocumentDate <= EndDate),
                            App.Resources.GetByKey("Entities.Default.Properties.To.Label"),
                            isActive: true,
                            isAdvanced: true
                        )
                    };

                    // Attaches OnFilterableFieldIsActiveChanged only to fields whose Predicate,
                    // turned into a string, contains the text "MixedFilterString". Which fields
                    // get the handler therefore depends on that text form and on the property's
                    // name; renaming MixedFilterString would change the selection.
                    _filterableFields.Where(x => x.Predicate.ToString().Contains(nameof(MixedFilterString))).ToList().ForEach(x => x.OnIsActiveChanged = OnFilterableFieldIsActiveChanged);
                }

                // Later reads return the same list instance built above.
                return _filterableFields;
            }
        }

        /// <summary>
        /// Passing this instance lets the control bind directly to ProductId, CustomerId,
        /// ProductionOrderRowId, StartDate and EndDate.
        /// </summary>
        public override UserControl AdvancedFilter => _advancedFilter ?? (_advancedFilter = new FinishedPalletsQualityControlViewAdvancedFilter(this));

        #endregion

        #region Constructors

        /// <summary>
        /// Passes filterAction to the base class unchanged; this class adds no state of its own at
        /// construction, since the fields and control are built on demand.
        /// </summary>
        public FinishedPalletQualityControlViewFilterViewModel(Func<Task> filterAction) : base(filterAction)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Left empty because the field list and the advanced filter control are both built on
        /// their first read.
        /// </summary>
        public override void InitializeViewModel()
        {
        }

        #endregion
    }
}
