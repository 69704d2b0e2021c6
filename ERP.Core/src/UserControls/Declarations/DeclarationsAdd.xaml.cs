/*
 * Hosts the add-declaration form. The constructor with arguments wraps the owning list view model
 * and the declaration model in a DeclarationsAddViewModel.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.Declarations;
using ERP.Core.Models;

namespace ERP.Core.UserControls.Declarations
{
    /// <summary>
    /// Interaction logic for DeclarationsAdd.xaml
    /// </summary>
    public partial class DeclarationsAdd : UserControl, DynaUserControl
    {

        public DeclarationsAdd()
        {
            InitializeComponent();
        }

        public DeclarationsAdd(DeclarationsEditableListViewModel editableListViewModel, DeclarationModel model)
        {
            // This is set before InitializeComponent, so the XAML bindings resolve against this
            // view model as soon as the markup loads.
            DataContext = new DeclarationsAddViewModel(editableListViewModel, model);
            InitializeComponent();
        }
    }
}
