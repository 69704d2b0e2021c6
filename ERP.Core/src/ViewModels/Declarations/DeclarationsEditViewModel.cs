/*
 * Backs the edit window for one existing declaration: the constructor loads it by id into a model
 * bound to this view model's database context and then initializes the view model. It offers the
 * same cached declaration-type lookup as the add view model, saves through Model.Save with a
 * success or error message in the window's queue, and on cancel closes the dialog and reloads the
 * entity.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;

namespace ERP.Core.ViewModels.Declarations
{
    public class DeclarationsEditViewModel : BaseEditViewModel<DeclarationModel, Database.Declaration>
    {
        private Dictionary<int, string> _declarationTypeComboItems;


        public Dictionary<int, string> DeclarationTypeComboItems
        {
            get
            {
                if (_declarationTypeComboItems == null)
                {
                    // Filled once on first read with the "DeclarationTypes" combo items, each id
                    // mapped to its localized name.
                    _declarationTypeComboItems = DbContext.ComboBoxItems.Include(nameof(ComboBoxItem.ComboBox)).Where(x => x.ComboBox.Description == "DeclarationTypes").ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey));
                }

                return _declarationTypeComboItems;
            }
        }


        public DeclarationsEditViewModel(IEditableListViewModel<DeclarationModel, Database.Declaration> editableListViewModel, int declarationId) : base(editableListViewModel, declarationId)
        {
            // The model is loaded through the same DbContext that SaveAsync later passes to
            // Model.Save.
            Model = new DeclarationModel(declarationId, dbContext: DbContext);

            InitializeViewModel();
        }

        public override async Task<bool> SaveAsync()
        {
           // A null result from Model.Save selects the error message and a false return.
           Database.Declaration savedEntity= Model.Save(DbContext);

            if(savedEntity != null)
            {
                Window.Dispatcher.Invoke(() =>
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                });
                
                return true;
            }
            else
            {
                Window.Dispatcher.Invoke(() =>
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
                });
               

                return false;
            }
           
        }

        public override async Task CancelAsync()
        {
            // CloseDialog runs on the application dispatcher before the entity is reloaded.
            App.Current.Dispatcher.Invoke(() =>
            {
                CloseDialog();
            });
            
            
            App.DatabaseContext.Entry(Model.Entity).Reload();
        }

    }
}
