/*
 * Loads its XAML without setting a data context, so each instance binds to the data context it
 * inherits from its parent element or is given by the code that creates it.
 */
using ERP.Core.Interfaces;
using ERP.Core.UserControls.Styles.Components;
using ERP.Core.UserControls.Styles.Components.Grids;
using ERP.Core.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.MultiBomAssembler
{
    /// <summary>
    /// Logica di interazione per MultiBomComponentProductCollectionItem.xaml
    /// </summary>
    public partial class MultiBomComponentProductCollectionItem : UserControl, DynaUserControl
    {
        public MultiBomComponentProductCollectionItem()
        {
            InitializeComponent();
        }
    }
}
