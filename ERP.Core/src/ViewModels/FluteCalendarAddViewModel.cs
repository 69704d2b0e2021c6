/*
 * Backs the window that creates a flute calendar entry. It lazily builds a supplier search list
 * and three combo sources: machines, weekdays and flute definitions. Each source is loaded once
 * per view-model instance and is never cleared. Saving goes through the model with the base
 * DbContext; on success it refreshes the source list and shows a message.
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
    public class FluteCalendarAddViewModel : BaseAddViewModel<FluteCalendarModel, FluteCalendar>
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
                this.NotifyPropertyChanged("SuppliersSearchListViewModel");
            }
            get
            {
                // Created on first read with no preselected supplier.
                if (_suppliersSearchListViewModel is null)
                    _suppliersSearchListViewModel =
                        new SuppliersSearchListViewModel(Window);
                return _suppliersSearchListViewModel;
            }
        }

        private Dictionary<int, string> _machinesComboItems;
        public Dictionary<int, string> MachinesComboItems
        {
            get
            {
                if (_machinesComboItems == null)
                {
                    // The MachineModel is disposed once the entries are copied into the
                    // dictionary.
                    using (MachineModel databaseEntityModel = new MachineModel())
                    {
                        // The label joins code and description; for example, Code "M1" and
                        // Description "Corrugator" give "M1 - Corrugator".
                        _machinesComboItems = databaseEntityModel
                            .GetEntities(x => !x.IsDeleted)
                            .Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description })
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _machinesComboItems;
            }
        }
        private Dictionary<int, string> _daysOfWeekComboItems;
        public Dictionary<int, string> DaysOfWeekComboItems
        {
            get
            {
                if (_daysOfWeekComboItems == null)
                {
                    // Keys run from 1 for Monday to 7 for Sunday. That differs from .NET
                    // DayOfWeek, where Sunday is 0.
                    _daysOfWeekComboItems = new Dictionary<int, string>();
                    // A missing resource string becomes "" rather than a null label.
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
        private Dictionary<int, string> _fluteDefinitionComboItems;
        public Dictionary<int, string> FluteDefinitionComboItems
        {
            get
            {
                if (_fluteDefinitionComboItems == null)
                {
                    using (FluteDefinitionModel databaseEntityModel = new FluteDefinitionModel())
                    {
                        // Labels are built as "Code - Flute", in the same form as the machine
                        // labels.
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
        public FluteCalendarAddViewModel(IEditableListViewModel<FluteCalendarModel, FluteCalendar> editableListViewModel,
            FluteCalendarModel entityModel) : base(editableListViewModel, entityModel)
        {
        }

        #region Base Overrides
        public override async Task<bool> SaveAsync()
        {
            // A non-null result from Model.Save counts as a successful save.
            var added = Model.Save(DbContext);
            if (added != null)
            {
                // The list is refreshed before the message so the new row can appear.
                this.SourceEditableListViewModel.Filter();
                // Window.Enqueue runs on the window's dispatcher so the message is shown on the UI
                // thread.
                this.Window.Dispatcher.Invoke(() =>
                {
                    Window.Enqueue(App.Resources.GetByKey(
                        "Default.Messages.Save.Label"));
                });
                return true;
            }
            // A null result leaves the window open and reports the error through the snackbar key.
            this.Window.Dispatcher.Invoke(() =>
            {
                Window.Enqueue(App.Resources.GetByKey(
                   "Default.Messages.SaveError.Snackbar", ""));
            });
            return false;
        }
        public override async Task CancelAsync()
        {
            // Only closes the dialog; no entity was loaded, so there is nothing to reload.
            Application.Current.Dispatcher.Invoke(CloseDialog);
        }
        #endregion
    }
}
