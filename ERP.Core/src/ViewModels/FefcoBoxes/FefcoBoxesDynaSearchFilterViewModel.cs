/*
 * Supplies the text filters for the FEFCO box search: three fields test whether a box's Code,
 * ExternalCode or Description contains MixedFilterString, each labelled from localized resources.
 * The filter delegate given to the constructor goes unchanged to the base class.
 */
using ERP.Core.ViewModels.Base;
using ERP.Database.DynaSearchs;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.FefcoBoxes
{
    public class FefcoBoxesDynaSearchFilterViewModel : BaseDynaSearchFilterViewModel<FefcoBoxDynaSearchItem>
    {
        private List<FilterableDynaSearchField<FefcoBoxDynaSearchItem>> _filterableFields;

        public override List<FilterableDynaSearchField<FefcoBoxDynaSearchItem>> FilterableFields
        {
            get
            {
                // The list is built once, on first read, and then cached. The lambdas read
                // MixedFilterString each time they are evaluated, so later edits to the filter
                // text apply without rebuilding the list.
                if (_filterableFields == null)
                {
                    _filterableFields = new List<FilterableDynaSearchField<FefcoBoxDynaSearchItem>>
                    {
                        new FilterableDynaSearchField<FefcoBoxDynaSearchItem>(fefcoBox => fefcoBox.Code.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label")),
                        new FilterableDynaSearchField<FefcoBoxDynaSearchItem>(fefcoBox => fefcoBox.ExternalCode.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.ExternalCode.Label")),
                        new FilterableDynaSearchField<FefcoBoxDynaSearchItem>(fefcoBox => fefcoBox.Description.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Product.Properties.Description.Label")),
                    };
                }
                return _filterableFields;
            }
        }

        /// <summary>
        /// The list view model passes its BuildList here, so the base can call back to rebuild the
        /// list.
        /// </summary>
        public FefcoBoxesDynaSearchFilterViewModel(
            Func<Task> filter
        ) : base(
                filter
            ) { }

        public override void InitializeViewModel()
        {
        }
    }
}
