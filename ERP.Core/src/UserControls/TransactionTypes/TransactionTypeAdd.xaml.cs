/*
 * Code-behind for a form that adds a transaction type; the form binds to a view model built from
 * the list's view model and the model passed in.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.TransactionTypes
{
    /// <summary>
    /// Lógica de interacción para TransactionTypeAdd.xaml
    /// </summary>
    public partial class TransactionTypeAdd : UserControl, DynaUserControl
    {

        public TransactionTypeAdd(TransactionTypesEditableListViewModel editableListViewModel, TransactionTypeModel model)
        {
            // Assigned before InitializeComponent so the markup's bindings see it as they load.
            DataContext = new TransactionTypeAddViewModel(editableListViewModel, model);
            InitializeComponent();
        }
    }
}
