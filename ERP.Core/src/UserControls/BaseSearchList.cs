using System.Windows.Controls;

namespace ERP.Core.UserControls
{
    /// <summary>
    /// A search list shown in a SearchListWindow, which takes the list's recommended minimum size
    /// (none by default).
    /// </summary>
    public class BaseSearchList : UserControl, DynaUserControl
    {
        public virtual double RecommendedMinWidth => 0;
        public virtual double RecommendedMinHeight => 0;
    }
}
