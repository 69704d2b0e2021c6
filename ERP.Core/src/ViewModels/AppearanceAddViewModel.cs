/*
 * Adds an appearance through a dialog. CanSave allows saving only when the model's own validation
 * passes. SaveAsync writes the model through the shared database context, refreshes the source
 * list and queues a snackbar message. CancelAsync only closes the dialog.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using MaterialDesignThemes.Wpf;
using System;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    public class AppearanceAddViewModel : BaseAddViewModel<AppearanceModel, Appearance>
    {
        public AppearanceAddViewModel(IEditableListViewModel<AppearanceModel, Appearance> editableListViewModel, AppearanceModel entityModel) : base(editableListViewModel, entityModel) 
        { 
        }

        public async override Task CancelAsync()
        {
            // Closing is marshalled onto the application's UI thread because the dialog belongs to
            // it and this method may be awaited from elsewhere.
            System.Windows.Application.Current.Dispatcher.Invoke((Action)(() =>
            {
                CloseDialog();
            }));
        }

        public override bool CanSave()
        {
            bool validate = Model.Validate();

            return validate;
        }

        public async override Task<bool> SaveAsync()
        {

            // A null result from the model's save is the only failure signal used here; any other
            // returned entity counts as success.
            Appearance appearance = Model.Save(DbContext);

            if(appearance is not null)
            {
                // The source list is re-filtered so the new row appears before the confirmation
                // message is queued.
                SourceEditableListViewModel.Filter();

                Window.Dispatcher.Invoke(delegate 
                { 
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")); 
                });

                return true;
            }
            else
            {
                Window.Dispatcher.Invoke(delegate
                {
                    string message = App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "");

                    Window.Enqueue(message); 
                });

                return false;
            }
        }
    }
}
