using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components.NotificationAlert;
using Notification.Wpf;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels.TripPlannings
{
    /// <summary>
    /// The trip planning screen (trips beside the deliveries to plan), and the opening hours check
    /// of the destinations a trip is to reach.
    /// </summary>
    public class TripPlanningsViewModel : BaseViewModel
    {
        public TripPlanningsViewModel() : base(true)
        {
        }

        /// <summary>
        /// The destinations closed at the trip's transport date and time (DestinationHelper's
        /// opening rule). The closed ones are shown in a warning.
        /// </summary>
        public static async Task<List<int>> CheckDestinationTimetables(List<int?> destinationIds, DateTime transportDateTime, Window window, ErpDatabaseContainer dbContext)
        {
            var ids = destinationIds.Where(x => x.HasValue).Select(x => x.Value).Distinct().ToList();
            if (!ids.Any())
                return new List<int>();

            var closedDestinationIds = ids.Where(id => !DestinationHelper.IsDestinationOpen(dbContext, id, transportDateTime)).ToList();

            if (closedDestinationIds.Any())
            {
                var names = await dbContext.Destinations.Where(x => closedDestinationIds.Contains(x.Id)).Select(x => x.Code + " - " + x.Name1).ToListAsync();
                NotificationAlertManager.Send(Properties.Resources.Entities_Default_Properties_DestinationTimetable_Label, string.Join(Environment.NewLine, names), NotificationType.Warning);
            }

            return closedDestinationIds;
        }
    }
}
