/*
 * WPF user control whose constructor only loads its XAML and sets no data context.
 */
using ERP.Database;
using System.Windows.Controls;
using Humanizer;

namespace ERP.Core.UserControls.IncidentHiddenCosts
{
    public partial class IncidentHiddenCostsEditableList : UserControl, DynaUserControl
    {
        public IncidentHiddenCostsEditableList() 
        {
            this.InitializeComponent();
        }
    }
}
