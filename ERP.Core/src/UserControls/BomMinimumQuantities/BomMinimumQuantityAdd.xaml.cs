/*
 * Code-behind for an add form that builds its view model from the given model, passing null as the
 * first constructor argument, before loading the XAML.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.ViewModels.BomMinimumQuantities;
using Humanizer;

namespace ERP.Core.UserControls.BomMinimumQuantities
{
    public partial class BomMinimumQuantityAdd : UserControl
    {
        public BomMinimumQuantityAdd(BomMinimumQuantityModel model)
        {
            DataContext = new BomMinimumQuantityAddViewModel(null, model);
            InitializeComponent();
        }
    }
}
