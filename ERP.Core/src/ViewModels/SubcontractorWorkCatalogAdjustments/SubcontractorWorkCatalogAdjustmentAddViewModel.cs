/*
 * Add dialog for a subcontractor work catalog adjustment that sits in a tree. It offers two cached
 * lookup dictionaries of combo box items. On save it numbers the new entry after its siblings and
 * hooks it either into its father's children or into the shared root FatherCollection. It then
 * nulls the tree view model's ModelsList so the tree rebuilds on its next read. Saving changes
 * only in-memory collections; nothing here writes to the database.
 */
using ERP.Core.Models;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.SubcontractorWorkCatalogAdjustments
{
  public class SubcontractorWorkCatalogAdjustmentAddViewModel : BaseAddViewModel<SubcontractorWorkCatalogAdjustmentModel, SubcontractorWorkCatalogAdjustment>
  {
    /// <summary>
    /// Cached per dialog instance, so each lookup queries once no matter how often the view binds
    /// to it.
    /// </summary>
    private Dictionary<int, string> _conditionsComboItems;
    private Dictionary<int, string> _relationsComboItems;
    public Dictionary<int, string> ConditionsComboItems
    {
      get
      {
        if (_conditionsComboItems == null)
        {
          using var comboItemModel = new ComboBoxItemModel();

          // Takes only non-deleted items whose combo box Description matches, and loads the
          // ComboBox navigation along with them. ToDictionary throws if two items share an Id.
          var comboItems = comboItemModel.GetEntities(
                  x => !x.IsDeleted && x.ComboBox.Description == "SubcontractorWorkCatalogAdjustments"
                  , new List<string>() { nameof(ComboBoxItem.ComboBox) });

          // Each label is looked up by its resource key, with the item's Name passed as the second
          // argument.
          _conditionsComboItems = comboItems.Select(x => new { x.Id, Text = App.Resources.GetByKey(x.NameResourceKey, x.Name) }).ToDictionary(x => x.Id, x => x.Text);

        }
        return _conditionsComboItems;
      }
    }

    public Dictionary<int, string> RelationsComboItems
    {
      get
      {
        if (_relationsComboItems == null)
        {
          using var comboItemModel = new ComboBoxItemModel();

          var comboItems = comboItemModel.GetEntities(
                  x => !x.IsDeleted && x.ComboBox.Description == "MachineAdjustmentsRelations"
                  , new List<string>() { nameof(ComboBoxItem.ComboBox) });

          _relationsComboItems = comboItems.Select(x => new { x.Id, Text = App.Resources.GetByKey(x.NameResourceKey, x.Name) }).ToDictionary(x => x.Id, x => x.Text);

        }
        return _relationsComboItems;
      }
    }

    public SubcontractorWorkCatalogAdjustmentAddViewModel(BaseInnerEditableListViewModel<SubcontractorWorkCatalogAdjustmentModel, SubcontractorWorkCatalogAdjustment> editableListViewModel, SubcontractorWorkCatalogAdjustmentModel model) : base(editableListViewModel, model)
    {
    }

    public override async Task<bool> SaveAsync()
    {
      // A child is added to its father's children before numbering, so the Max also sees the new
      // entity's own current Sequence. For example, siblings numbered 1, 2 and 3 give the new
      // entry 4, and no live siblings give 1.
      if (Model.Entity.FatherSubcontractorWorkCatalogAdjustment != null)
      {
        Model.Entity.FatherSubcontractorWorkCatalogAdjustment.ChildrenSubcontractorWorkCatalogAdjustments.Add(Model.Entity);

        Model.Entity.Sequence = (Model.Entity.FatherSubcontractorWorkCatalogAdjustment.ChildrenSubcontractorWorkCatalogAdjustments
            .Where(x => !x.IsDeleted)
            .Select(x => x.Sequence)
            .DefaultIfEmpty(0)
            .Max() + 1);
      }
      else
      {
        // Root entries are numbered only against non-deleted entries that have no father, so child
        // sequences do not affect them. An empty root level yields 0 + 1 = 1. The Contains check
        // stops a repeated save from adding the entity twice.
        Model.Entity.Sequence = SourceInnerEditableListViewModel.FatherCollection.Where(x => !x.IsDeleted &&
          x.FatherSubcontractorWorkCatalogAdjustment == null &&
          x.FatherSubcontractorWorkCatalogAdjustment == null)
          .Select(x => x.Sequence)
          .DefaultIfEmpty(0)
          .Max() + 1;

        if (!SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity))
        {
          SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);
        }
      }
      (SourceInnerEditableListViewModel as SubcontractorWorkCatalogAdjustmentsTreeViewViewModel).ModelsList = null;
      return true;
    }
  }
}
