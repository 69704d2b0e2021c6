/*
 * Hosts the screen for adding a BOM: the constructor wraps the given list view model and BOM model
 * in a new BomAddViewModel, makes it the DataContext and only then builds the XAML tree.
 */
using System.Windows.Controls;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;

namespace ERP.Core.UserControls.Boms
{
    /// <summary>
    /// Lógica de interacción para BomAdd.xaml
    /// </summary>
    public partial class BomAdd : UserControl, DynaUserControl
    {
        /// <summary>
        /// Constructor for add mode
        /// </summary>
        public BomAdd(BomsEditableListViewModel bomsEditableListViewModel, BomModel bomModel, bool shouldSetOldBomOutOfProduction = false)
        {
            // The explicit cast to IEditableListViewModel<BomModel, Bom> throws
            // InvalidCastException at runtime if the passed list does not implement that
            // interface. The flag, false by default, is handed through unchanged.
            this.DataContext = new BomAddViewModel(
                (IEditableListViewModel<BomModel, Bom>)bomsEditableListViewModel,
                bomModel,
                shouldSetOldBomOutOfProduction: shouldSetOldBomOutOfProduction);

            // Runs after DataContext is set, so the XAML bindings find the view model as the
            // elements are created.
            this.InitializeComponent();
        }
    }
}
