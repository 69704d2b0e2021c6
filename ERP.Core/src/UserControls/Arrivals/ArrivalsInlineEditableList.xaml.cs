/*
 * Code-behind for an inline editable arrivals list that is marked as a DynaUserControl; its only
 * constructor loads the XAML through InitializeComponent and sets no DataContext.
 */
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Arrivals
{
    /// <summary>
    /// Logica di interazione per ArrivalsInlineEditableList.xaml
    /// </summary>
    public partial class ArrivalsInlineEditableList : UserControl, DynaUserControl
    {
        public ArrivalsInlineEditableList()
        {
            InitializeComponent();
        }
    }
}
