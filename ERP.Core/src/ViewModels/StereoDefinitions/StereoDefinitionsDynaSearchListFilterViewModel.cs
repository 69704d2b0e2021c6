/*
 * Builds the searchable fields for the stereo definition search list. The code field is built with
 * true as its third argument and the description field with false, and both match items whose text
 * contains the shared MixedFilterString. The constructor only passes the refresh callback on to
 * the base class.
 */
using ERP.Core.ViewModels.Base;
using ERP.Database.DynaSearchs;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.StereoDefinitions
{
  public class StereoDefinitionsDynaSearchListFilterViewModel : BaseDynaSearchFilterViewModel<StereoDefinitionDynaSearchItem>
  {
    /// <summary>
    /// Filled on the first read and reused afterwards. The lambdas read MixedFilterString each time
    /// they run, not when the list is built, so the cached list still follows later changes to the
    /// filter text.
    /// </summary>
    private List<FilterableDynaSearchField<StereoDefinitionDynaSearchItem>> _filterableFields;
    public override List<FilterableDynaSearchField<StereoDefinitionDynaSearchItem>> FilterableFields
    {
      get
      {
        if (_filterableFields == null)
        {
          // A null StereoDefinitionCode or Description1 on an item would make Contains throw, so
          // both columns are expected to hold a value.
          _filterableFields = new List<FilterableDynaSearchField<StereoDefinitionDynaSearchItem>>()
                    {
                        new FilterableDynaSearchField<StereoDefinitionDynaSearchItem>(
                           stereoDefinition => stereoDefinition.StereoDefinitionCode.Contains(MixedFilterString)
                         , App.Resources.GetByKey("Entities.Default.Properties.Code.Label"),
                         true
                        ),
                        new FilterableDynaSearchField<StereoDefinitionDynaSearchItem>(
                           stereoDefinition => stereoDefinition.Description1.Contains(MixedFilterString)
                         , App.Resources.GetByKey("Entities.Default.Properties.Description.Label"),
                         false
                        ),
                    };

        }

        return _filterableFields;
      }
    }

    public StereoDefinitionsDynaSearchListFilterViewModel(Func<Task> filter) : base(filter) { }

    public override void InitializeViewModel()
    {
    }
  }
}
