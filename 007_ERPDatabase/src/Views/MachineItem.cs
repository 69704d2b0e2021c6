using System;

namespace ERP.Database.Views
{
    /// <summary>
    /// Row of a database view, with the columns its callers use.
    /// </summary>
    public class MachineItem : BaseViewItem
    {
        public override int Id { get; set; }
        public string GluingUnits { get; set; }
        public string PaintingUnits { get; set; }
        public string PrintingUnits { get; set; }
    }
}
