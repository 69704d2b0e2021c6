global using SolmelioUserControl = ERP.Core.UserControls.DynaUserControl;

namespace ERP.Core.UserControls
{
    /// <summary>
    /// Marks the program's screens and their parts: the controls the menus and the frames of
    /// ContentPresenterTemplate host.
    /// </summary>
    public interface DynaUserControl
    {
    }
}
