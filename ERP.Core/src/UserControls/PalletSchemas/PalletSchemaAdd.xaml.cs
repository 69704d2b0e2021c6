/*
 * Add form for a pallet schema; the two-argument constructor wraps the owning list view model and
 * the model in a PalletSchemaAddViewModel, while the parameterless one leaves DataContext unset.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.WrappingTypes;
using ERP.Database;
using Infralution.Localization.Wpf;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace ERP.Core.UserControls.PalletSchemas
{
    /// <summary>
    /// Lógica de interacción para PalletSchemaAdd.xaml
    /// </summary>
    public partial class PalletSchemaAdd : UserControl, DynaUserControl
    {
        public PalletSchemaAdd()
        {
            InitializeComponent();
        }

        public PalletSchemaAdd(PalletSchemasEditableListViewModel editableListViewModel, PalletSchemaModel model)
        {
            // Set before InitializeComponent so the XAML bindings find the view model on load.
            DataContext = new PalletSchemaAddViewModel(editableListViewModel, model);
            InitializeComponent();
        }
    }
}
