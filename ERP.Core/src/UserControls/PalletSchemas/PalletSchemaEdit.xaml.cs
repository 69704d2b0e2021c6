/*
 * Edit form for a pallet schema chosen by id; its view model gets the owning list view model and
 * that id, and the parameterless constructor leaves DataContext unset.
 */
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.WrappingTypes;
using Infralution.Localization.Wpf;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace ERP.Core.UserControls.PalletSchemas
{
    /// <summary>
    /// Lógica de interacción para PalletSchemaEdit.xaml
    /// </summary>
    public partial class PalletSchemaEdit : UserControl, DynaUserControl
    {

        public PalletSchemaEdit()
        {
            InitializeComponent();
        }

        public PalletSchemaEdit(PalletSchemasEditableListViewModel editableListViewModel, int palletSchemaId)
        {
            // Only the id and the list view model reach the view model; no model object is handed
            // over, and DataContext is set before the XAML loads.
            DataContext = new PalletSchemaEditViewModel(editableListViewModel, palletSchemaId);
            InitializeComponent();
        }

    }
}
