using System.Windows.Controls;

namespace ERP.Core.UserControls.XamlControls
{
    /// <summary>
    /// The bar above a custom screen's tabs; the trips screen places it with nothing in it.
    /// </summary>
    public class IndicatorBar : ContentControl
    {
    }
}
