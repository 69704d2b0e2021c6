/*
 * Backs the sales agent add form. It supplies cost options as combo items, saves the new agent
 * through its model and refreshes the source list. Success or failure is shown as a snackbar
 * message and returned as a bool.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Core.Interfaces.ViewModels.Lists;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    public class SalesAgentAddViewModel : BaseAddViewModel<SalesAgentModel, SalesAgent>
    {
        #region Fields

        /// <summary>
        /// Cache for SalesAgentCostsComboItems; it is null until the first read.
        /// </summary>
        private Dictionary<int, string> _salesAgentCostsComboItems;

        #endregion // Fields

        #region Properties

        public Dictionary<int, string> SalesAgentCostsComboItems
        {
            get
            {
                // Queried once. It keeps only non-deleted combo box items whose parent ComboBox
                // has the description UsersCosts, with the ComboBox path included for that
                // condition, keyed by Id with Name as the display text.
                if (_salesAgentCostsComboItems == null)
                {
                    using (var comboBoxItemQueryModel = new ComboBoxItemModel())
                    {
                        _salesAgentCostsComboItems = comboBoxItemQueryModel.GetEntities(
                            x => !x.IsDeleted && x.ComboBox.Description == "UsersCosts",
                            new List<string>() { "ComboBox" })
                            .ToDictionary(x => x.Id, x => x.Name);
                    }
                }

                return _salesAgentCostsComboItems;
            }
        }

        #endregion // Properties

        #region Constructors

        public SalesAgentAddViewModel(IEditableListViewModel<SalesAgentModel, SalesAgent> editableListViewModel,
            SalesAgentModel entityModel) :
            base(editableListViewModel, entityModel)
        {
        }

        #endregion // Constructors

        #region Main Methods

        /// <summary>
        /// Cancels
        /// </summary>
        public async override Task CancelAsync()
        {
        }

        /// <summary>
        /// Saves
        /// </summary>
        public async override Task<bool> SaveAsync()
        {
            // Save returns null on failure; only a non-null entity refreshes the list and returns
            // true.
            var finalEntity = Model.Save(DbContext);
            if (finalEntity != null)
            {
                SourceEditableListViewModel.Filter();

                Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label") as string));
                return true;
            }
            else
            {
                // The failure message is queued through the window's dispatcher, just like the
                // success message above.
                Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "") as string));
            }

            return false;
        }

        #endregion // Main Methods
    }
}
