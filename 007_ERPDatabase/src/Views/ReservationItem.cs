using System;

namespace ERP.Database.Views
{
    /// <summary>
    /// A reservation in the list, with its rows.
    /// </summary>
    public class ReservationItem : BaseViewItem
    {
        public override int Id { get; set; }
        public string ReservationRowItems { get; set; }
    }
}
