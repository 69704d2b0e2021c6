using System;

namespace ERP.Database.Views
{
    /// <summary>
    /// A machine in the list, with its printing, painting and gluing units.
    /// </summary>
    public class MachineItem : BaseViewItem
    {
        public override int Id { get; set; }
        public string GluingUnits { get; set; }
        public string PaintingUnits { get; set; }
        public string PrintingUnits { get; set; }
    }
}
