/*
 * Code-behind for an editable list control bound to a view model created for each instance.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.RecalculateConaiWeights
{
    /// <summary>
    /// Lógica de interacción para RecalculateConaiWeightsEditableList.xaml
    /// </summary>
    public partial class RecalculateConaiWeightsEditableList : UserControl, DynaUserControl
    {
        public RecalculateConaiWeightsEditableList()
        {
            // Creating the view model here means every instance of the list starts with its own
            // state.
            DataContext = new RecalculateConaiWeightsEditableListViewModel();
            InitializeComponent();
        }
    }
}
