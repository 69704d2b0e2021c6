/*
 * Backs the region edit form. The region is loaded by Id into this view model's DbContext, and
 * countries are offered as combo items. Saving refreshes the source list and shows a snackbar,
 * while cancelling closes the form and reloads the tracked entity from the database.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Core.Interfaces.ViewModels.Lists;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Provides the respective view model for the RegionEdit user control (view).
    /// </summary>
    public class RegionEditViewModel : BaseEditViewModel<RegionModel, Region>
    {
        #region Fields

        private Dictionary<int, string> _countryComboItems;

        #endregion // Fields

        #region Properties

        public Dictionary<int, string> CountryComboItems
        {
            get
            {
                if (_countryComboItems == null)
                {
                    using (var countryModel = new CountryModel())
                    {
                        // Built on first read and then cached, listing only non-deleted countries
                        // by Id and name.
                        _countryComboItems = countryModel.GetEntities(
                            x => !x.IsDeleted)
                            .ToDictionary(x => x.Id, x => x.Name);
                    }
                }

                return _countryComboItems;
            }
        }

        #endregion // Properties

        #region Constructors

        public RegionEditViewModel(IEditableListViewModel<RegionModel, Region> editableListViewModel, int regionId) : 
            base(editableListViewModel, regionId)
        {
            // Set before InitializeViewModel is called; the region is read through the same
            // DbContext that SaveAsync and CancelAsync later use.
            Model = new RegionModel(regionId, DbContext);

            InitializeViewModel();
        }

        #endregion // Constructors

        #region Main Methods

        /// <summary>
        /// Saves
        /// </summary>
        public async override Task<bool> SaveAsync()
        {
            // A null result means the save failed, and the list is refreshed only on success.
            var finalEntity = Model.Save(DbContext);
            if (finalEntity != null)
            {
                SourceEditableListViewModel.Filter();

                Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label") as string));
                return true;
            }
            else
            {
                Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "") as string));
            }

            return false;
        }

        /// <summary>
        /// Cancels
        /// </summary>
        public async override Task CancelAsync()
        {
            Application.Current.Dispatcher.Invoke(() => CloseDialog());
            // Reload overwrites the entity's tracked values with the stored ones, so unsaved edits
            // made in the form do not stay in this DbContext.
            DbContext.Entry(Model.Entity).Reload();
        }

        #endregion // Main Methods
    }
}
