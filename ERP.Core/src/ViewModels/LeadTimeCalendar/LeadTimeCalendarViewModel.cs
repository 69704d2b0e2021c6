using ERP.Core.Interfaces;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components.NotificationAlert;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace ERP.Core.ViewModels.LeadTimeCalendar
{
    /// <summary>
    /// The lead time calendar of a year: one row a day, marked when it is a holiday. The lead times
    /// of orders and deliveries count only the days that are not.
    /// </summary>
    public class LeadTimeCalendarViewModel : BaseViewModel
    {
        private int _year = DateTime.Today.Year;
        private ObservableCollection<LeadTimeCalendarDate> _dates;
        private DelegateCommand _loadCommand;
        private DelegateCommand _saveCommand;

        public int Year
        {
            get => _year;
            set
            {
                _year = value;
                NotifyPropertyChanged(nameof(Year));
            }
        }

        public ObservableCollection<LeadTimeCalendarDate> Dates
        {
            get => _dates;
            set
            {
                _dates = value;
                NotifyPropertyChanged(nameof(Dates));
            }
        }

        public DelegateCommand LoadCommand => _loadCommand ??= new DelegateCommand(param => Load());

        public DelegateCommand SaveCommand => _saveCommand ??= new DelegateCommand(param => Save());

        public LeadTimeCalendarViewModel() : base(true)
        {
            Load();
        }

        /// <summary>
        /// The year's stored days, and a new working day for each day the calendar does not hold yet.
        /// </summary>
        public void Load()
        {
            DateTime from = new DateTime(Year, 1, 1), to = from.AddYears(1);
            var stored = DbContext.LeadTimeCalendarDates.Where(x => !x.IsDeleted && x.Date >= from && x.Date < to).ToList();
            var dates = new ObservableCollection<LeadTimeCalendarDate>();
            for (var day = from; day < to; day = day.AddDays(1))
                dates.Add(stored.FirstOrDefault(x => x.Date.Date == day) ?? new LeadTimeCalendarDate { Date = day, CreatedAt = DateTime.Now, UpdatedAt = DateTime.Now });
            Dates = dates;
        }

        public void Save()
        {
            foreach (var date in Dates.Where(x => x.IsNew))
                DbContext.LeadTimeCalendarDates.Add(date);
            DbContext.SaveChanges();
            NotificationAlertManager.Send("", Properties.Resources.Default_Messages_Save_Label, Notification.Wpf.NotificationType.Success);
        }
    }
}
