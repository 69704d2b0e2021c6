/*
 * Supplies the view model for one destination timetable entry in an editable list. It exposes a
 * day-of-week lookup for a combo box and hands its model, window, database context and owning list
 * view model to the base class.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.DestinationTimetables;
using ERP.Database;
using System.Collections.Generic;

namespace ERP.Core.ViewModels
{
    //Descripció: VM Del CollectionItem de L'InnerEditableListViewModel de DestinationTimeTables

    public class DestinationTimeTableCollectionItemViewModel : BaseCollectionItemViewModel<DestinationTimetableModel, DestinationTimetable>
    {
        /// <summary>
        /// Holds the cached day lookup and stays null until DaysOfWeekComboItems is first read.
        /// </summary>
        private Dictionary<int, string> _daysOfWeekComboItems;
        public Dictionary<int, string> DaysOfWeekComboItems
        {
            get
            {
                // The dictionary is built on first access, so the resource lookups run once per
                // item, and later reads return the same instance.
                if (_daysOfWeekComboItems == null)
                {
                    _daysOfWeekComboItems = new Dictionary<int, string>();
                    // Keys run from Monday as 1 to Sunday as 7. The ?? "" keeps a day in the list
                    // with empty text if its resource string is missing.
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

        /// <summary>
        /// Adds no logic of its own and passes every argument, including the owning list view
        /// model, straight to the base constructor.
        /// </summary>
        public DestinationTimeTableCollectionItemViewModel(DestinationTimetableModel model, DynaWindow window, ErpDatabaseContainer dbContext, DestinationTimetablesInnerEditableListViewModel destinationTimetablesInnerEditableListViewModel) : base(model, window, dbContext, destinationTimetablesInnerEditableListViewModel)
        {
        }
    }
}
