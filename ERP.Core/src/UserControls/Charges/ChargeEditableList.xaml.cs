/*
 * A WPF user control implementing DynaUserControl whose only constructor loads the XAML and sets
 * no DataContext, so it binds to the context it inherits.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.ViewModels;
using MahApps.Metro.Controls;
using MindFusion.Diagramming;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Charges
{
    /// <summary>
    /// Logica di interazione per ChargesEditableList.xaml
    /// </summary>
    public partial class ChargesEditableList : UserControl, DynaUserControl
    {
        public ChargesEditableList()
        {
            InitializeComponent();
        }
    }
}
