/*
 * Form for adding an iter: the parameterless constructor only loads the XAML, while the other
 * builds an add view model from the parent list's view model and the given model, assigning it
 * before InitializeComponent.
 */
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.Iters
{
    /// <summary>
    ///     Interaction logic for IterAdd.xaml
    /// </summary>
    public partial class IterAdd : UserControl, DynaUserControl
    {
        public IterAdd()
        {
            InitializeComponent();
        }

        public IterAdd(ItersEditableListViewModel editableListViewModel, IterModel model)
        {
            //bind data context
            DataContext = new IterAddViewModel(editableListViewModel, model);

            //initialize  
            InitializeComponent();
        }
    }
}
