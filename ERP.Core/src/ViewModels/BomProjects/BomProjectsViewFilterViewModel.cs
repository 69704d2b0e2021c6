/*
 * Holds the filter state for the BOM project list. It offers a quick text search over code,
 * description and customer name, plus nullable advanced-filter values: type, customer, agents,
 * user, product category and a date range. Each of these raises a property-change notification
 * when set. The constructor forwards its refresh delegate to the base class; the list view model
 * supplies BuildList for it. The date setters keep the range ordered by replacing any value that
 * would invert it with null.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.BomsViews;
using ERP.Database.Views;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Interop;

namespace ERP.Core.ViewModels.BomProjects
{
    public class BomProjectsViewFilterViewModel : BaseViewFilterViewModel<BomProjectItem>
    {
        List<FilterableViewField<BomProjectItem>> _filterableFields;
        UserControl _advancedFilter;

        #region Apartado de filtros
        private int? _BomProjectTypeId;
        private int? _customerId;
        private int? _salesAgentId;
        private int? _commercialId;
        private int? _userId;
        private DateTime? _startDate;
        private DateTime? _endDate;
        private int? _productCategoryId;
        #endregion Apartado de filtros

        #region Properties

        public override List<FilterableViewField<BomProjectItem>> FilterableFields
        {
            get
            {
                // Built once and cached. Each predicate reads MixedFilterString when it is
                // evaluated, so the cached list follows later changes to the search text.
                if (_filterableFields == null)
                {
                    _filterableFields = new List<FilterableViewField<BomProjectItem>>
                    {
                        new FilterableViewField<BomProjectItem>(BomProject => BomProject.Code.Contains(MixedFilterString),
                            Core.Properties.Resources.Entities_Default_Properties_Code_Label, true),
                        new FilterableViewField<BomProjectItem>(BomProject => BomProject.Description1.Contains(MixedFilterString),
                            Core.Properties.Resources.Entities_Product_Properties_ProductDescription_Label, true),
                        new FilterableViewField<BomProjectItem>(BomProject => BomProject.CustomerName1.Contains(MixedFilterString),
                            Core.Properties.Resources.Entities_Customer_Properties_Name1_Label, true),
                    };
                }
                return _filterableFields;
            }
        }

        public override UserControl AdvancedFilter => _advancedFilter;

        #region Advanced Filter Properties

        /// <summary>
        /// Each advanced-filter setter stores the value as given and notifies bindings under the
        /// property's own name. Only the two date setters alter the incoming value.
        /// </summary>
        public int? BomProjectTypeId
        {
            get { return _BomProjectTypeId; }
            set
            {
                _BomProjectTypeId = value;
                NotifyPropertyChanged("BomProjectTypeId");
            }
        }

        public int? CustomerId
        {
            get { return _customerId; }
            set
            {
                _customerId = value;
                NotifyPropertyChanged("CustomerId");
            }
        }

        public int? SalesAgentId
        {
            get { return _salesAgentId; }
            set
            {
                _salesAgentId = value;
                NotifyPropertyChanged("SalesAgentId");
            }
        }

        public int? CommercialId
        {
            get { return _commercialId; }
            set
            {
                _commercialId = value;
                NotifyPropertyChanged("CommercialId");
            }
        }

        public int? UserId
        {
            get { return _userId; }
            set
            {
                _userId = value;
                NotifyPropertyChanged("UserId");
            }
        }

        public DateTime? StartDate
        {
            get { return _startDate; }
            set
            {
                // A start later than the current EndDate is stored as null. Example: with EndDate
                // 10 March, setting StartDate to 12 March leaves StartDate null, while 5 March is
                // kept. With no EndDate, any non-null start is accepted.
                _startDate = value != null && (EndDate == null || value <= EndDate) ? value : null;
                NotifyPropertyChanged("StartDate");
            }
        }

        public DateTime? EndDate
        {
            get { return _endDate; }
            set
            {
                // Mirrors StartDate: an end earlier than StartDate becomes null. Because each
                // setter compares against the other's current value, order matters. Example:
                // moving from 1–10 March to 20–25 March by setting StartDate first compares 20
                // against the old end of 10 and clears the start. EndDate 25 is then accepted
                // against a null start, leaving the range with no start. Setting EndDate first
                // keeps both values.
                _endDate = value != null && (StartDate == null || value >= StartDate) ? value : null;
                NotifyPropertyChanged("EndDate");
            }
        }

        public int? ProductCategoryId
        {
            get { return _productCategoryId; }
            set
            {
                _productCategoryId = value;
                NotifyPropertyChanged("ProductCategoryId");
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// Forwards the refresh delegate unchanged to the base class.
        /// </summary>
        public BomProjectsViewFilterViewModel(Func<Task> filter) : base(filter)
        {
        }

        public override void InitializeViewModel()
        {
        }

        public override void CleanUpProperties()
        {
            base.CleanUpProperties();
        }
    }
}
