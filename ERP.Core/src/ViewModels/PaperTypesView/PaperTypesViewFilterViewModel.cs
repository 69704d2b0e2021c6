/*
 * Provides the filters for the paper types list: text matches on code, external code, description
 * and both grammage values, plus a color filter and the advanced filter control. FilterableFields
 * and AdvancedFilter are each built once on first access and reused. ColorId is public and raises
 * change notifications, and the color predicate reads it each time it is evaluated.
 */
using ERP.Core.UserControls.PaperTypesView;
using ERP.Database.Views;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.PaperTypesView
{
    public class PaperTypesViewFilterViewModel : BaseViewFilterViewModel<PaperTypeItem>
    {
        private List<FilterableViewField<PaperTypeItem>> _filterableFields { get; set; }
        public override List<FilterableViewField<PaperTypeItem>> FilterableFields
        {
            get
            {
                if (_filterableFields is null)
                {
                    // Grammage values are turned into strings so the shared text filter matches
                    // them by substring; for example, a filter of 8 matches both 80 and 180. In
                    // the color predicate && binds tighter than ||, so it reads as (match and
                    // ColorId set) or ColorId null. With no color chosen every row passes;
                    // otherwise only rows with that ColorId pass.
                    _filterableFields = new List<FilterableViewField<PaperTypeItem>>()
                    {
                        new FilterableViewField<PaperTypeItem>(paperType => paperType.Code.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label")),
                        new FilterableViewField<PaperTypeItem>(paperType => paperType.ExternalCode.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.ExternalCode.Label")),
                        new FilterableViewField<PaperTypeItem>(paperType => paperType.Description.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Description.Label")),
                        new FilterableViewField<PaperTypeItem>(paperType => paperType.Grammage.ToString().Contains(MixedFilterString), App.Resources.GetByKey("Entities.Product.Properties.Grammage.Label")),
                        new FilterableViewField<PaperTypeItem>(paperType => paperType.ActualGrammage.ToString().Contains(MixedFilterString), App.Resources.GetByKey("Entities.PaperType.Properties.ActualGrammage.Label")),
                        new FilterableViewField<PaperTypeItem>(paperType => paperType.ColorId == ColorId && ColorId != null || ColorId == null, App.Resources.GetByKey("Entities.PaperTypes.Properties.Color.Label"), false, true)
                    };
                }
                return _filterableFields;
            }
        }

        private UserControl _advancedFilter { get; set; }
        public override UserControl AdvancedFilter
        {
            get
            {
                if (_advancedFilter is null)
                {
                    // The control receives this view model and is created only once.
                    _advancedFilter = new PaperTypesViewAdvancedFilter(this);
                }
                return _advancedFilter;
            }
        }

        private int? _colorId { get; set; }
        /// <summary>
        /// The color predicate reads this value, and null means no color restriction.
        /// </summary>
        public int? ColorId
        {
            get { return _colorId; }
            set
            {
                _colorId = value;
                NotifyPropertyChanged("ColorId");
            }
        }

        public PaperTypesViewFilterViewModel(Func<Task> filter) : base(filter)
        {
        }

        public override void InitializeViewModel()
        {
        }
    }
}
