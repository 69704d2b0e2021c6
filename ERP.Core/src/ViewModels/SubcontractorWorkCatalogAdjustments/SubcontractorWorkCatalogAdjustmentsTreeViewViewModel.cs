/*
 * Tree list over the shared FatherCollection and DbContext that it passes to its add and edit
 * dialogs. ModelsList holds only root entries and is built lazily. The dialogs null it after a
 * save or delete, and the next read rebuilds it. Delete here does nothing; deletion runs through
 * the edit dialog.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.SubcontractorWorkCatalogAdjustments;
using ERP.Database;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace ERP.Core.ViewModels.SubcontractorWorkCatalogAdjustments
{
  public class SubcontractorWorkCatalogAdjustmentsTreeViewViewModel : BaseInnerEditableListViewModel<SubcontractorWorkCatalogAdjustmentModel, SubcontractorWorkCatalogAdjustment>
  {
    private SubcontractorWorkCatalogAdjustmentModel _selectedModel;
    /// <summary>
    /// Bindable selection that raises a change notice on every set.
    /// </summary>
    public SubcontractorWorkCatalogAdjustmentModel SelectedModel
    {
      get
      {
        return _selectedModel;
      }
      set
      {
        _selectedModel = value;
        NotifyPropertyChanged("SelectedModel");
      }
    }

    private ObservableCollection<SubcontractorWorkCatalogAdjustmentModel> _modelsList;
    public ObservableCollection<SubcontractorWorkCatalogAdjustmentModel> ModelsList
    {
      get
      {
        if (_modelsList == null)
        {
          // Roots are entries that pass the base Predicate and have no FatherAdjustmentId, ordered
          // by Sequence. Each one is wrapped by ModelBuilder.
          _modelsList = new ObservableCollection<SubcontractorWorkCatalogAdjustmentModel>(FatherCollection.Where(Predicate).Where(x => !x.FatherAdjustmentId.HasValue)
                .OrderBy(x => x.Sequence).Select(child => ModelBuilder(child)));

        }
        return _modelsList;
      }
      set
      {
        // Setting null raises the notice, so bound views read the getter again and trigger a
        // rebuild from FatherCollection.
        _modelsList = value;
        NotifyPropertyChanged("ModelsList");
      }
    }

    public SubcontractorWorkCatalogAdjustmentsTreeViewViewModel(ObservableCollection<SubcontractorWorkCatalogAdjustment> fatherCollection, ErpDatabaseContainer dbContext) : base(fatherCollection, dbContext) { }

    /// <summary>
    /// Passing a parent model creates a child of that parent. Any other argument, including null,
    /// creates a root entry.
    /// </summary>
    public override void Add(object param)
    {
      SubcontractorWorkCatalogAdjustmentModel model = new(new SubcontractorWorkCatalogAdjustment());
      if (param is SubcontractorWorkCatalogAdjustmentModel parent)
      {
        model.Entity.FatherSubcontractorWorkCatalogAdjustment = parent.Entity;
      }
      // Opens a modal dialog that receives this view model, which is how the dialog's save reaches
      // FatherCollection and ModelsList.
      WindowsManager.OpenWindowDialog(new AddWindow(
        new SubcontractorWorkCatalogAdjustmentAdd(this, model)),
        Window,
        "SubcontractorWorkCatalogAdjustment.SubcontractorWorkCatalogAdjustmentAdd.Title.Label");
    }

    public override void Delete(SubcontractorWorkCatalogAdjustmentModel model)
    {
    }
    public override void Edit(SubcontractorWorkCatalogAdjustmentModel model)
    {
      WindowsManager.OpenWindowDialog(new EditWindow(
        new SubcontractorWorkCatalogAdjustmentEdit(this, model)),
        Window,
        "SubcontractorWorkCatalogAdjustment.SubcontractorWorkCatalogAdjustmentEdit.Title.Label");
    }

    /// <summary>
    /// Builds a new wrapper on each call, so a rebuilt ModelsList holds fresh model instances.
    /// </summary>
    public override SubcontractorWorkCatalogAdjustmentModel ModelBuilder(SubcontractorWorkCatalogAdjustment entity)
    {
      return new SubcontractorWorkCatalogAdjustmentModel(entity);

    }
  }
}
