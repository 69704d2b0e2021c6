/*
 * Shows the editable flute recipe row list and sets no DataContext of its own, so it binds to what
 * its parent provides.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.FluteRecipeRows
{
    public partial class FluteRecipeRowsEditableList : UserControl, DynaUserControl
    {
        public FluteRecipeRowsEditableList()
        {
            this.InitializeComponent();
        }
    }
}
