/*
 * Backs the region add form. It offers the non-deleted countries as combo items, saves the new
 * region through its model and refreshes the list that opened it. SaveAsync reports the outcome in
 * a snackbar message and returns whether the save succeeded.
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
    public class RegionAddViewModel : BaseAddViewModel<RegionModel, Region>
    {
        #region Fields

        /// <summary>
        /// Cache for CountryComboItems; it is null until the first read.
        /// </summary>
        private Dictionary<int, string> _countryComboItems;

        #endregion // Fields

        #region Properties

        public Dictionary<int, string> CountryComboItems
        {
            get
            {
                // Countries are queried once per view model, and later reads return this
                // dictionary, so a country added in the meantime shows up only in a new form.
                if (_countryComboItems == null)
                {
                    using (var countryModel = new CountryModel())
                    {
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

        public RegionAddViewModel(IEditableListViewModel<RegionModel, Region> editableListViewModel,
            RegionModel entityModel) :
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
            // Dispatcher.Invoke runs the close on the UI thread, whichever thread calls
            // CancelAsync.
            Application.Current.Dispatcher.Invoke(() => CloseDialog());
        }

        /// <summary>
        /// Saves
        /// </summary>
        public async override Task<bool> SaveAsync()
        {
            // Model.Save returns the stored entity, or null when saving failed, and that result
            // picks the branch below.
            var finalEntity = Model.Save(DbContext);
            if (finalEntity != null)
            {
                // Refreshes the source list so the new region appears there.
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

        #endregion // Main Methods
    }
}
