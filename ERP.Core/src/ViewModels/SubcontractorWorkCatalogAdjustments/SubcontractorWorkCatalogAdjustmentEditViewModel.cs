/*
 * Edit dialog for an adjustment in the tree, offering the same two cached lookup dictionaries as
 * the add dialog. A persisted entry is reloaded with its children and father. Delete closes the
 * numbering gap among later siblings and then removes the whole subtree from the shared
 * collections. Save makes sure the entity is in FatherCollection. Both Delete and SaveAsync null
 * the tree view model's ModelsList so the tree is rebuilt.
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
  public class SubcontractorWorkCatalogAdjustmentEditViewModel : BaseEditViewModel<SubcontractorWorkCatalogAdjustmentModel, SubcontractorWorkCatalogAdjustment>
  {
    /// <summary>
    /// Cached per dialog instance; filled on first read with the same queries as the add dialog.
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

          var comboItems = comboItemModel.GetEntities(
                  x => !x.IsDeleted && x.ComboBox.Description == "SubcontractorWorkCatalogAdjustments"
                  , new List<string>() { nameof(ComboBoxItem.ComboBox) });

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
    public SubcontractorWorkCatalogAdjustmentEditViewModel(BaseInnerEditableListViewModel<SubcontractorWorkCatalogAdjustmentModel, SubcontractorWorkCatalogAdjustment> editableListViewModel, SubcontractorWorkCatalogAdjustmentModel model) : base(editableListViewModel, model)
    {
      // Unsaved entries are edited as given. Persisted ones are reloaded by Id through this view
      // model's DbContext, including children and father, so edits land on that context's instance
      // rather than the one the tree passed in.
      if (model.Entity.IsNew)
      {
        Model = model;
      }
      else
      {

        Model = new SubcontractorWorkCatalogAdjustmentModel(model.Entity.Id, DbContext,
                new List<string>()
                {
                  nameof(SubcontractorWorkCatalogAdjustment.ChildrenSubcontractorWorkCatalogAdjustments),
                  nameof(SubcontractorWorkCatalogAdjustment.FatherSubcontractorWorkCatalogAdjustment)
                });
      }

      // Runs only after Model has been chosen, because initialization works on the final Model.
      InitializeViewModel();
    }

    public override void Delete()
    {
      // Only siblings after the deleted entry shift down. For example, with sequences 1, 2, 3 and
      // 4, deleting 2 turns 3 and 4 into 2 and 3. Root-level entries are not renumbered here.
      if (Model.Entity.FatherSubcontractorWorkCatalogAdjustment != null)
      {
        var siblings = Model.Entity.FatherSubcontractorWorkCatalogAdjustment.ChildrenSubcontractorWorkCatalogAdjustments.Where(x => !x.IsDeleted && x.Sequence > Model.Entity.Sequence).ToList();

        if (siblings.Any())
        {
          foreach (var brother in siblings)
          {
            brother.Sequence--;
          }

        }
      }

      // Uses the source list's DbContext, not this dialog's own context, when detaching new
      // entries.
      ChildDelete(Model, SourceInnerEditableListViewModel.DbContext);
      (SourceInnerEditableListViewModel as SubcontractorWorkCatalogAdjustmentsTreeViewViewModel).ModelsList = null;
    }

    /// <summary>
    /// Works depth-first, so every descendant is handled before its parent. New entities are
    /// detached from the context and removed from FatherCollection and from their father's
    /// children. Persisted ones are only removed from FatherCollection.
    /// </summary>
    private void ChildDelete(SubcontractorWorkCatalogAdjustmentModel model, ErpDatabaseContainer dbContext)
    {
      var dummyCollection = model.ChildrenSubcontractorWorkCatalogAdjustments;
      // Reads Count on every pass instead of caching it once.
      for (int i = 0; i < dummyCollection.Count; i++)
      {
        ChildDelete(dummyCollection[i], dbContext);
      }

      if (model.Entity.IsNew)
      {
        dbContext.Entry<SubcontractorWorkCatalogAdjustment>(model.Entity).State = System.Data.Entity.EntityState.Detached;
        SourceInnerEditableListViewModel.FatherCollection.Remove(model.Entity);
        if (model.Entity.FatherSubcontractorWorkCatalogAdjustment != null)
        {
          model.Entity.FatherSubcontractorWorkCatalogAdjustment.ChildrenSubcontractorWorkCatalogAdjustments.Remove(model.Entity);
        }
      }
      else
      {
        SourceInnerEditableListViewModel.FatherCollection.Remove(model.Entity);
      }
    }

    /// <summary>
    /// Edits already live on the entity. Saving only adds the entity to FatherCollection if it is
    /// not yet there.
    /// </summary>
    public override async Task<bool> SaveAsync()
    {
      if (!SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity))
      {
        SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);
      }
      (SourceInnerEditableListViewModel as SubcontractorWorkCatalogAdjustmentsTreeViewViewModel).ModelsList = null;
      return true;
    }

  }
}
