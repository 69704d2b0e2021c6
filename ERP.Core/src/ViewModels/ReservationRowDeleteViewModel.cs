/*
 * Deletes one reservation row. All behaviour comes from BaseDeleteViewModel, and the constructor
 * only forwards the source list and the row model.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class ReservationRowDeleteViewModel : BaseDeleteViewModel<ReservationRowModel, ReservationRow>
    {
        public ReservationRowDeleteViewModel(IEditableListViewModel<ReservationRowModel, ReservationRow> editableListViewModel, ReservationRowModel model)
            : base(editableListViewModel, model) { }
    }
}
