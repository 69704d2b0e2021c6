/*
 * Saves a new brand from an add dialog. SaveAsync writes the bound model through the shared
 * database context, then re-filters the source list and shows a localized snackbar message through
 * the window's dispatcher.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    public class BrandAddViewModel : BaseAddViewModel<BrandModel, Brand>
    {
        public BrandAddViewModel(IEditableListViewModel<BrandModel, Brand> editableListViewModel, BrandModel entityModel) : base(editableListViewModel, entityModel)
        {
        }

        public override async Task CancelAsync()
        {
        }

        public override async Task<bool> SaveAsync()
        {
            // A null result from Save counts as a failed save: the list is not refreshed and false
            // is returned.
            Brand brand = Model.Save(DbContext);
            if (brand != null)
            {
                SourceEditableListViewModel.Filter();
                Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")));
                return true;
            }
            else
            {
                Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "")));
                return false;
            }
        }
    }
}
