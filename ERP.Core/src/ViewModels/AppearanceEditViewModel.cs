/*
 * Edits one appearance. The constructor loads the model by id through the base context. CanSave
 * defers to the model's own validation. SaveAsync writes through that context, refreshes the
 * source list and queues a success or error message on the window's dispatcher. CancelAsync closes
 * the dialog and reloads the entity.
 */
namespace ERP.Core.ViewModels
{
  using System.Threading.Tasks;
  using System.Windows;
  using ERP.Core.Models;
  using ERP.Core.Properties;
  using ERP.Database;

  public class AppearanceEditViewModel : BaseEditViewModel<AppearanceModel, Appearance>
  {
    public AppearanceEditViewModel(Interfaces.ViewModels.Lists.IEditableListViewModel<AppearanceModel, Appearance> editableListViewModel, int appearanceId)
      : base(editableListViewModel, appearanceId)
    {
      // The model is assigned first, so it exists by the time InitializeViewModel is called.
      this.Model = new AppearanceModel(appearanceId, this.DbContext);

      this.InitializeViewModel();
    }

    public override bool CanSave()
    {
      bool validation = this.Model.Validate();
      return validation;
    }

    public override async Task<bool> SaveAsync()
    {
      var entity = this.Model.Save(this.DbContext);
      // A null entity from Save is the only failure signal; any non-null result counts as saved.
      if (entity != null)
      {
        // The source list is filtered again so the saved row shows its new values.
        this.SourceEditableListViewModel.Filter();
        this.Window.Dispatcher.Invoke(
          () =>
            {
              this.Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
            });
        return true;
      }

      {
        this.Window.Dispatcher.Invoke(
          () =>
          {
            this.Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", string.Empty));
          });
        return false;
      }
    }

    public override async Task CancelAsync()
    {
      Application.Current.Dispatcher.Invoke(() => { this.CloseDialog(); });
      // The dialog closes first; reloading then overwrites any unsaved changes held on the entity
      // tracked by App.DatabaseContext.
      await App.DatabaseContext.Entry(this.Model.Entity).ReloadAsync();
    }
  }
}
