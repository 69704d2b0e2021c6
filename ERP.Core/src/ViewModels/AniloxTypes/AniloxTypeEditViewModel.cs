using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.AniloxTypes
{
    /// <summary>
    /// Anilox type edit form, on the record reloaded by Id in its own context. Opened from the
    /// list or, without one, from the anilox search.
    /// </summary>
    public class AniloxTypeEditViewModel : BaseEditViewModel<AniloxTypeModel, AniloxType>
    {
        public AniloxTypeEditViewModel(IEditableListViewModel<AniloxTypeModel, AniloxType> editableListViewModel, int aniloxTypeId) : base(editableListViewModel, aniloxTypeId)
        {
            Model = new AniloxTypeModel(aniloxTypeId, DbContext);
            InitializeViewModel();
        }

        public override async Task<bool> SaveAsync()
        {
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

        public override async Task CancelAsync()
        {
        }
    }
}
