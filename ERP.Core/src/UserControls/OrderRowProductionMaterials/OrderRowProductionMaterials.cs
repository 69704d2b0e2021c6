/*
 * Makes the Materials and ExternalMaterials lists act as one selection and copies the chosen item
 * to the data context's SelectedItem.
 */
using ERP.Core.ViewModels.OrderRowProductionMaterials;
using System.Windows.Controls;

namespace ERP.Core.UserControls.OrderRowProductionMaterials
{
    /// <summary>
    /// Logica di interazione per OrderRowProductionMaterials.xaml
    /// </summary>
    public partial class OrderRowProductionMaterials : UserControl
    {
        public OrderRowProductionMaterials()
        {
            InitializeComponent();
        }

        private void ExternalMaterialsSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.RemovedItems.Count == 0)
            {
                // If Materials had a selection, clearing it fires MaterialsSelectionChanged at
                // once, which sets SelectedItem to null; the assignment below runs afterwards, so
                // the item picked here is the value the view model ends with.
                Materials.SelectedItem = null;
            }

            (DataContext as OrderRowProductionMaterialsViewModel).SelectedItem = ExternalMaterials.SelectedItem as OrderRowProductionMaterial;
        }

        private void MaterialsSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.RemovedItems.Count == 0)
            {
                // Same rule, mirrored for a pick in Materials.
                ExternalMaterials.SelectedItem = null;
            }

            (DataContext as OrderRowProductionMaterialsViewModel).SelectedItem = Materials.SelectedItem as OrderRowProductionMaterial;
        }
    }
}
