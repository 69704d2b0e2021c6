/*
 * WPF user control for closing an intervention; the constructor only loads its XAML and sets no
 * DataContext.
 */
using MongoDB.Bson;
using System.Windows.Controls;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.Interventions
{
    public partial class InterventionClose : UserControl, DynaUserControl
    {
        public InterventionClose()
        {
            InitializeComponent();
        }
    }
}
