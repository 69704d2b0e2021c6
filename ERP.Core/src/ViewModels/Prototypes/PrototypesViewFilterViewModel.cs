/*
 * Builds the filters for the prototype list: a cached list of query predicates over PrototypeItem,
 * each labelled with a localized resource string, plus the nullable id and date properties those
 * predicates read. The predicates close over this instance, so a value set through a property
 * changes the result of the next query without rebuilding the list. Every setter raises a
 * property-changed notification, and the two date setters check each other to keep the range
 * ordered. CleanUpProperties runs the base cleanup and then resets the customer choice.
 */
using ERP.Core.Properties;
using ERP.Core.UserControls.Prototypes;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain.Utilities;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.Prototypes
{
    /// <summary>
    /// View-model for the prototype list filters: text fields, a chosen customer, agent, commercial
    /// contact, requester, category and type, a date range, and flags for validation state and
    /// completion.
    /// </summary>
    public class PrototypesViewFilterViewModel : BaseViewFilterViewModel<PrototypeItem>
    {
        /// <summary>
        /// Cached result of FilterableFields; it is null until the first read, and nothing in this
        /// class sets it back to null.
        /// </summary>
        private List<FilterableViewField<PrototypeItem>> _filterableFields;

        /// <summary>
        /// Holds the control built on the first read of AdvancedFilter.
        /// </summary>
        private UserControl _advancedFilter;

        /// <summary>
        /// Backing fields for the filter choices; a null in any of them means that choice does not
        /// narrow the list.
        /// </summary>
        private int? _prototypeTypeId;

        private int? _customerId;

        private int? _salesAgentId;

        private int? _commercialId;

        private int? _userId;

        /// <summary>
        /// Date bounds compared against the day part of the prototype date; the setters keep the
        /// start from falling after the end.
        /// </summary>
        private DateTime? _startDate;

        private DateTime? _endDate;

        private int? _productCategoryId;

        /// <summary>
        /// The returned list has 20 fixed entries, plus one or two more that depend on the
        /// installation checks.
        /// </summary>
        public override List<FilterableViewField<PrototypeItem>> FilterableFields
        {
            get
            {
                // Each id entry has the form "field equals id and id is not null, or id is null",
                // so a null id lets every row through. For example, with SalesAgentId 7 a
                // prototype passes when either SalesAgentId or SalesAgent2Id is 7. Date entries
                // use DbFunctions.TruncateTime, so only the day is compared: a prototype dated the
                // 10th at 15:30 is cut to the 10th at midnight and passes an EndDate of the 10th
                // at midnight. TruncateTime is an Entity Framework function, so these predicates
                // work only when translated into a database query.
                if (_filterableFields == null)
                {
                    // The list is built once and cached, so the installation checks below run only
                    // on the first read. The predicates read the properties at query time, so
                    // later changes to CustomerId or the dates still apply without rebuilding.
                    _filterableFields = new List<FilterableViewField<PrototypeItem>>()
                    {
                        new FilterableViewField<PrototypeItem>
                        (
                            Prototype => Prototype.Code.Contains(MixedFilterString),
                            App.Resources.GetByKey("Entities.Default.Properties.Code.Label")
                        ),
                        new FilterableViewField<PrototypeItem>
                        (
                            Prototype => Prototype.Description1.Contains(MixedFilterString),
                            App.Resources.GetByKey("Entities.Product.Properties.ProductDescription.Label")
                        ),
                        new FilterableViewField<PrototypeItem>
                        (
                            Prototype => Prototype.CustomerCode.Contains(MixedFilterString),
                            App.Resources.GetByKey("Entities.Customer.Properties.CustomerCode.Label")
                        ),
                        new FilterableViewField<PrototypeItem>
                        (
                            Prototype => Prototype.CustomerName1.Contains(MixedFilterString),
                            App.Resources.GetByKey("Entities.Customer.Properties.Name1.Label")
                        ),
                        new FilterableViewField<PrototypeItem>
                        (
                            Prototype => Prototype.Versions.Contains(MixedFilterString),
                            App.Resources.GetByKey("Entities.Prototype.Properties.Reviews.Label")
                        ),
                        new FilterableViewField<PrototypeItem>
                        (
                            Prototype => Prototype.BomCode.Contains(MixedFilterString),
                            App.Resources.GetByKey("EntityTypes.Bom.Label"),
                            false
                        ),
                        new FilterableViewField<PrototypeItem>
                        (
                            Prototype => Prototype.ValidationUserId != null,
                            App.Resources.GetByKey("Entities.FinishedPalletQualityControl.Properties.ShowValidated.Label"),
                            false, true, "ValidationType"
                        ),
                        new FilterableViewField<PrototypeItem>
                        (
                            Prototype => Prototype.ValidationUserId == null,
                            App.Resources.GetByKey("Entities.FinishedPalletQualityControl.Properties.ShowNotValidated.Label"),
                            false, true, "ValidationType"
                        ),
                        new FilterableViewField<PrototypeItem>
                        (
                            Prototype => (Prototype.CustomerId == CustomerId && CustomerId != null) || CustomerId == null,
                            App.Resources.GetByKey("Entities.Default.Properties.Customer.Label"), false, true
                        ),
                        new FilterableViewField<PrototypeItem>
                        (
                            Prototype => (Prototype.SalesAgentId == SalesAgentId && SalesAgentId != null) ||
                                         (Prototype.SalesAgent2Id == SalesAgentId && SalesAgentId != null) || SalesAgentId == null,
                            App.Resources.GetByKey("Entities.Customer.Properties.SalesAgent.Label"), false, true
                        ),
                        new FilterableViewField<PrototypeItem>
                        (
                            Prototype => (Prototype.CommercialId == CommercialId && CommercialId != null) ||
                                         (Prototype.Commercial2Id == CommercialId && CommercialId != null) ||
                                         (Prototype.Commercial3Id == CommercialId && CommercialId != null) || CommercialId == null,
                            App.Resources.GetByKey("Entities.Customer.Properties.Commercial.Label"), false, true
                        ),
                        new FilterableViewField<PrototypeItem>
                        (
                            Prototype => DbFunctions.TruncateTime(Prototype.Date) >= StartDate && StartDate != null || StartDate == null,
                            App.Resources.GetByKey("Entities.Default.Properties.From.Label"), false
                        ),
                        new FilterableViewField<PrototypeItem>
                        (
                            Prototype => DbFunctions.TruncateTime(Prototype.Date) <= EndDate && EndDate != null || EndDate == null,
                            App.Resources.GetByKey("Entities.Default.Properties.To.Label"), false
                        ),
                        new FilterableViewField<PrototypeItem>
                        (
                            Prototype => (Prototype.ApplicantUserId == UserId && UserId != null) || UserId == null,
                            App.Resources.GetByKey("Entities.Lock.Properties.User.Label"), false, true
                        ),
                        new FilterableViewField<PrototypeItem>
                        (
                            p => p.ValidationStatus == ((int) PrototypeValidationStatus.Pending),
                            App.Resources.GetByKey("Entities.Prototype.Properties.ValidationStatus.Waiting.Label"), false, true, "ValidationStatus"
                        ),
                        new FilterableViewField<PrototypeItem>
                        (
                            p => p.IsConcluded == true,
                            App.Resources.GetByKey("Entities.Prototype.Properties.Concluded.Label"), false
                        ),
                        new FilterableViewField<PrototypeItem>
                        (
                            p => p.ValidationStatus == ((int) PrototypeValidationStatus.Aproved),
                            App.Resources.GetByKey("Entities.Prototype.Properties.Validate.Label"), false, true, "ValidationStatus"
                        ),
                        new FilterableViewField<PrototypeItem>
                        (
                            p => p.ValidationStatus == ((int) PrototypeValidationStatus.Discarded),
                            App.Resources.GetByKey("Entities.Prototype.Properties.ValidationStatus.Discarded.Label"), false, true, "ValidationStatus"
                        ),
                        new FilterableViewField<PrototypeItem>
                        (
                           prototype => (prototype.ProductCategoryId == ProductCategoryId && ProductCategoryId != null) || ProductCategoryId == null,
                           App.Resources.GetByKey("Entities.Product.Properties.CommodityCategory.Label"), false, true
                        ),
                        new FilterableViewField<PrototypeItem>
                        (
                           prototype => (prototype.PrototypeTypeId == PrototypeTypeId && PrototypeTypeId != null) || PrototypeTypeId == null,
                           App.Resources.GetByKey("Entities.Prototype.Properties.PrototypeType.Label"), false, true
                        ),
                    };

                    // The box filter is offered only to box, folding carton, integrated and sheets
                    // installations. The bag filter below is offered only to bags installations.
                    // Both share the "PrototypeType" group and are the only entries passed true as
                    // the third argument.
                    if (InstallationUtils.IsBoxFactory() || InstallationUtils.IsFoldingCartonFactory() || InstallationUtils.IsIntegratedFactory() || InstallationUtils.IsSheetsFactory())
                    {
                        // This entry is added after the fixed entries, so it sits at the end of
                        // the list.
                        _filterableFields.Add
                        (
                            new FilterableViewField<PrototypeItem>
                            (
                                prototype => prototype.Type == (int)BomType.Box,
                                App.Resources.GetByKey("Entities.Bom.Properties.ShowBoxBoms.Label"), true, false, "PrototypeType"
                            )
                        );
                    }
                    // This check is separate from the one above, not an else branch, so an
                    // installation that passes both checks gets both entries.
                    if (InstallationUtils.IsBagsFactory())
                    {
                        // The bag entry is appended last, after the box entry when both are
                        // present.
                        _filterableFields.Add
                        (
                            new FilterableViewField<PrototypeItem>
                            (
                                prototype => prototype.Type == (int)BomType.Bag,
                                App.Resources.GetByKey("Entities.Bom.Properties.ShowBagBoms.Label"), true, false, "PrototypeType"
                            )
                        );
                    }
                }

                // Every read returns the same list instance, so changes a caller makes to it
                // persist across reads.
                return _filterableFields;
            }
        }

        /// <summary>
        /// The advanced filter control is created lazily and reused, and it receives this instance,
        /// so what it edits is the same state the predicates read.
        /// </summary>
        public override UserControl AdvancedFilter
        {
            get
            {
                if (_advancedFilter == null) _advancedFilter = new PrototypesViewAdvancedFilter(this);
                // Later reads return the control built on the first read.
                return _advancedFilter;
            }
        }

        /// <summary>
        /// The id setters store the value as given, with no range check, and raise a notification
        /// under the property's name. The predicates read the getter at query time.
        /// </summary>
        public int? PrototypeTypeId
        {
            get => _prototypeTypeId;
            set
            {
                _prototypeTypeId = value;
                NotifyPropertyChanged("PrototypeTypeId");
            }
        }

        /// <summary>
        /// CustomerId is the only value that CleanUpProperties sets back to null.
        /// </summary>
        public int? CustomerId
        {
            get => _customerId;
            set
            {
                _customerId = value;
                NotifyPropertyChanged("CustomerId");
            }
        }

        /// <summary>
        /// This id is matched against both the first and second sales agent fields of a prototype.
        /// </summary>
        public int? SalesAgentId
        {
            get => _salesAgentId;
            set
            {
                _salesAgentId = value;
                NotifyPropertyChanged("SalesAgentId");
            }
        }

        /// <summary>
        /// This id is matched against all three commercial contact fields, and a match on any one
        /// of them is enough.
        /// </summary>
        public int? CommercialId
        {
            get => _commercialId;
            set
            {
                _commercialId = value;
                NotifyPropertyChanged("CommercialId");
            }
        }

        /// <summary>
        /// This id is compared with the applicant user of a prototype, not the validation user.
        /// </summary>
        public int? UserId
        {
            get => _userId;
            set
            {
                _userId = value;
                NotifyPropertyChanged("UserId");
            }
        }

        /// <summary>
        /// A start date later than the current end date clears the start filter instead of being
        /// stored. For example, with EndDate on the 10th, setting the 12th leaves StartDate null,
        /// so no lower bound applies. Null is always accepted.
        /// </summary>
        public DateTime? StartDate
        {
            get => _startDate;
            set
            {
                // When value is null and EndDate is set, the lifted comparison is false, so the
                // else branch runs and stores null, which has the same effect.
                if (EndDate == null || value <= EndDate)
                    _startDate = value;
                else
                    _startDate = null;
                // The notification is raised even when the value was replaced by null, so a bound
                // control shows the cleared date and not the rejected one.
                NotifyPropertyChanged("StartDate");
            }
        }

        /// <summary>
        /// This mirrors StartDate: an end date earlier than the start date clears the end filter.
        /// Because each setter checks the other value, a reversed range can never be stored, but
        /// the rejected date is lost.
        /// </summary>
        public DateTime? EndDate
        {
            get => _endDate;
            set
            {
                // This reads the StartDate property, so it sees the start value that has already
                // passed StartDate's own check.
                if (StartDate == null || value >= StartDate)
                    _endDate = value;
                else
                    _endDate = null;
                // As with StartDate, the notification is raised whether the new value was kept or
                // cleared.
                NotifyPropertyChanged("EndDate");
            }
        }

        /// <summary>
        /// This id is matched against the prototype's product category; null includes all
        /// categories.
        /// </summary>
        public int? ProductCategoryId
        {
            get => _productCategoryId;
            set
            {
                _productCategoryId = value;
                NotifyPropertyChanged("ProductCategoryId");
            }
        }

        /// <summary>
        /// The filter delegate is handed to the base class. The list view model passes its
        /// BuildList here.
        /// </summary>
        public PrototypesViewFilterViewModel(Func<Task> filter) : base(filter)
        {
        }

        /// <summary>
        /// Nothing is set up here, because the filter list and the advanced control are built
        /// lazily by their getters.
        /// </summary>
        public override void InitializeViewModel()
        {
        }

        /// <summary>
        /// Only CustomerId among this class's own properties is cleared here. The other ids and the
        /// dates keep whatever the base cleanup leaves them with.
        /// </summary>
        public override void CleanUpProperties()
        {
            // The base cleanup runs first, and then the customer choice is cleared.
            base.CleanUpProperties();
            // Going through the property rather than the field raises the CustomerId change
            // notification, so bound controls see the reset.
            CustomerId = null;
        }
    }
}
