/*
 * Backs the window that edits an existing flute calendar entry, loaded by its Id through the base
 * DbContext. It offers the same lazily built supplier, weekday, machine and flute-definition
 * sources as the add view model. The supplier search starts on the entry's current supplier. Save
 * reuses that context, and cancel reloads the entity from the database to discard edits the
 * bindings already wrote into it.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class FluteCalendarEditViewModel : BaseEditViewModel<FluteCalendarModel, FluteCalendar>
    {
        #region Attributes

        private SuppliersSearchListViewModel _suppliersSearchListViewModel;

        #endregion
        #region Public Properties

        public SuppliersSearchListViewModel SuppliersSearchListViewModel
        {
            set
            {
                _suppliersSearchListViewModel = value;
                NotifyPropertyChanged("SuppliersSearchListViewModel");
            }
            get
            {
                // GetValueOrDefault passes 0 when the entry has no supplier.
                if (_suppliersSearchListViewModel is null)
                    _suppliersSearchListViewModel =
                        new SuppliersSearchListViewModel(
                            Model.Entity.SupplierId.GetValueOrDefault(), Window);
                return _suppliersSearchListViewModel;
            }
        }
        private Dictionary<int, string> _daysOfWeekComboItems;
        public Dictionary<int, string> DaysOfWeekComboItems
        {
            get
            {
                if (_daysOfWeekComboItems == null)
                {
                    // The numbering is the same as in the add view: 1 is Monday, 7 is Sunday.
                    _daysOfWeekComboItems = new Dictionary<int, string>();
                    _daysOfWeekComboItems.Add(1, Properties.Resources.ResourceManager.GetString("DaysOfTheWeek.Monday") ?? "");
                    _daysOfWeekComboItems.Add(2, Properties.Resources.ResourceManager.GetString("DaysOfTheWeek.Tuesday") ?? "");
                    _daysOfWeekComboItems.Add(3, Properties.Resources.ResourceManager.GetString("DaysOfTheWeek.Wednesday") ?? "");
                    _daysOfWeekComboItems.Add(4, Properties.Resources.ResourceManager.GetString("DaysOfTheWeek.Thursday") ?? "");
                    _daysOfWeekComboItems.Add(5, Properties.Resources.ResourceManager.GetString("DaysOfTheWeek.Friday") ?? "");
                    _daysOfWeekComboItems.Add(6, Properties.Resources.ResourceManager.GetString("DaysOfTheWeek.Saturday") ?? "");
                    _daysOfWeekComboItems.Add(7, Properties.Resources.ResourceManager.GetString("DaysOfTheWeek.Sunday") ?? "");
                }

                return _daysOfWeekComboItems;
            }
        }

        private Dictionary<int, string> _machinesComboItems;
        public Dictionary<int, string> MachinesComboItems
        {
            get
            {
                if (_machinesComboItems == null)
                {
                    using (MachineModel databaseEntityModel = new MachineModel())
                    {
                        // The result is cached for the life of this instance, so machines added
                        // later do not appear until the window is reopened.
                        _machinesComboItems = databaseEntityModel
                            .GetEntities(x => !x.IsDeleted)
                            .Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description })
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _machinesComboItems;
            }
        }
        private Dictionary<int, string> _fluteDefinitionComboItems;
        public Dictionary<int, string> FluteDefinitionComboItems
        {
            get
            {
                if (_fluteDefinitionComboItems == null)
                {
                    using (FluteDefinitionModel databaseEntityModel = new FluteDefinitionModel())
                    {
                        // Labels are built as "Code - Flute".
                        _fluteDefinitionComboItems = databaseEntityModel
                            .GetEntities(x => !x.IsDeleted)
                            .Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Flute })
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _fluteDefinitionComboItems;
            }
        }
        #endregion
        public FluteCalendarEditViewModel(IEditableListViewModel<FluteCalendarModel,
            FluteCalendar> editableListViewModel, int FluteCalendarId
        ) : base(editableListViewModel, FluteCalendarId)
        {
            // The entity is loaded through this view model's own DbContext before
            // InitializeViewModel runs. Save and Reload therefore work on an entity tracked by
            // that same context.
            Model = new FluteCalendarModel(FluteCalendarId, DbContext);
            InitializeViewModel();
        }

        #region Base Overrides

        public override async Task<bool> SaveAsync()
        {
            // Saves through the same context that loaded the entity, so its tracked changes are
            // what get written.
            var added = Model.Save(DbContext);
            if (added != null)
            {
                // The list is refreshed before the save message is shown.
                this.SourceEditableListViewModel.Filter();
                this.Window.Dispatcher.Invoke(() =>
                {
                    Window.Enqueue(App.Resources.GetByKey(
                        "Default.Messages.Save.Label"));
                });
                return true;
            }
            // On failure the window stays open and the edits remain in the entity.
            this.Window.Dispatcher.Invoke(() =>
            {
                Window.Enqueue(App.Resources.GetByKey(
                   "Default.Messages.SaveError.Snackbar", ""));
            });
            return false;
        }
        public override async Task CancelAsync()
        {
            Application.Current.Dispatcher.Invoke(CloseDialog);
            // Reload overwrites the tracked entity's values with the database row. Edits made
            // through bindings are thrown away, so a reopened or refreshed view shows stored data.
            this.DbContext.Entry(Model.Entity).Reload();
        }
        #endregion

    }
}
