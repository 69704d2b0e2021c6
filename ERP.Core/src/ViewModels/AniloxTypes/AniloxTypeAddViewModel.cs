using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.AniloxTypes
{
    /// <summary>
    /// Anilox type add form. Opened from the list or, without one, from the anilox search.
    /// </summary>
    public class AniloxTypeAddViewModel : BaseAddViewModel<AniloxTypeModel, AniloxType>
    {
        public AniloxTypeAddViewModel(IEditableListViewModel<AniloxTypeModel, AniloxType> editableListViewModel, AniloxTypeModel entityModel) : base(editableListViewModel, entityModel)
        {
        }

        public override async Task CancelAsync()
        {
        }

        public override async Task<bool> SaveAsync()
        {
            // A null result from Save is a failed save.
            AniloxType entity = Model.Save(DbContext);
            if (entity is not null)
            {
                SourceEditableListViewModel?.Filter();
                Window.Dispatcher.Invoke(() => { Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label", null, null)); });
                return true;
            }

            Window.Dispatcher.Invoke(() => { Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "", null)); });
            return false;
        }
    }
}
