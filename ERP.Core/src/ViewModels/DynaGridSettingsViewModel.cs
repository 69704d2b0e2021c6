using ERP.Core.UserControls.Styles.Components.Grids;

namespace ERP.Core.ViewModels.Base
{
    /// <summary>
    /// View model of a grid's settings window (opened from the grid's right click): it keeps the
    /// grid the window is about.
    /// </summary>
    public class DynaGridSettingsViewModel : BaseViewModel
    {
        public DynaGrid DynaGrid { get; }

        public DynaGridSettingsViewModel(DynaGrid dynaGrid) : base(false)
        {
            DynaGrid = dynaGrid;
        }
    }
}
