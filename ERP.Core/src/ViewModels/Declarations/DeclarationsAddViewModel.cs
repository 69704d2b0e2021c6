/*
 * Backs the window for adding a declaration: it offers the declaration types as an id-to-name
 * lookup and saves the new model through its database context, reporting the outcome in the
 * window's message queue.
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
    class DeclarationsAddViewModel : BaseAddViewModel<DeclarationModel, Database.Declaration>
    {
        private Dictionary<int, string> _declarationTypeComboItems;


        public Dictionary<int, string> DeclarationTypeComboItems
        {
            get
            {
                if (_declarationTypeComboItems == null)
                {
                    // Built on first read and then cached: the items of the combo box described as
                    // "DeclarationTypes", keyed by id, each mapped to the resource text for its
                    // NameResourceKey.
                    _declarationTypeComboItems = DbContext.ComboBoxItems.Include(nameof(ComboBoxItem.ComboBox)).Where(x => x.ComboBox.Description == "DeclarationTypes").ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey));
                }

                return _declarationTypeComboItems;
            }
        }


        public DeclarationsAddViewModel(IEditableListViewModel<DeclarationModel, Database.Declaration> editableListViewModel, DeclarationModel entityModel) : base(editableListViewModel, entityModel)
        {

        }

        public override async Task<bool> SaveAsync()
        {
            // Model.Save returns the saved entity or null, and that result alone chooses the
            // message and the return value.
            Database.Declaration savedEntity = Model.Save(DbContext);

            if (savedEntity != null)
            {
                // The message is queued through the window's Dispatcher, so the window is updated
                // on its own thread.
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

        }

    }
}
