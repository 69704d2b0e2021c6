/*
 * Drives the dialog that adds a reservation, with its rows edited in an embedded list. The row
 * list is built on the entity's ReservationRows collection and the same DbContext that SaveAsync
 * hands to Model.Save. Saving refreshes the source list and shows a snackbar message on the window
 * for success or failure.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using Notification.Wpf;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace ERP.Core.ViewModels
{
    public class ReservationAddViewModel : BaseAddViewModel<ReservationModel, Reservation>
    {
        private ReservationRowsInnerEditableListViewModel _reservationRowsInnerEditableListViewModel;

        public ReservationRowsInnerEditableListViewModel ReservationRowsInnerEditableListViewModel
        {
            get
            {
                // Created on first access, so it binds to the ReservationRows collection of
                // Model.Entity as it is at that moment.
                _reservationRowsInnerEditableListViewModel ??= new ReservationRowsInnerEditableListViewModel(Model.Entity.ReservationRows, DbContext);
                return _reservationRowsInnerEditableListViewModel; }
        }

        public ReservationAddViewModel(IEditableListViewModel<ReservationModel, Reservation> editableListViewModel, ReservationModel entityModel)
            : base(editableListViewModel, entityModel)
        {
        }

        public override async Task CancelAsync()
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                CloseDialog();
            }));
        }

        public override async Task<bool> SaveAsync()
        {
            // A null result counts as a failed save. Filter is re-run only when a source list
            // exists. Both snackbar calls are marshalled onto the window's dispatcher thread.
            var savedModelEntity = Model.Save(DbContext);
            if (savedModelEntity != null)
            {
                if (SourceEditableListViewModel != null)
                    SourceEditableListViewModel.Filter();

                Window.Dispatcher.Invoke(new Action(() =>
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                }));

                return true;
            }
            else
            {
                Window.Dispatcher.Invoke(new Action(() =>
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
                }));

                return false;
            }
        }
    }
}
