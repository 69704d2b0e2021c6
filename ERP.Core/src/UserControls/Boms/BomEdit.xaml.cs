using System;
using System.Windows.Controls;
using ComboBox = System.Windows.Controls.ComboBox;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.Styles;
using ERP.Core.ViewModels;
using ERP.Database;

namespace ERP.Core.UserControls.Boms
{
    /// <summary>
    /// Lógica de interacción para BomEdit.xaml
    /// </summary>
    public partial class BomEdit : UserControl, DynaUserControl
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public BomEdit(BomsEditableListViewModel bomsEditableListViewModel, int bomId)
        {
            // The explicit cast throws InvalidCastException if the list view model does not
            // implement IEditableListViewModel<BomModel, Bom>.
            this.DataContext = new BomEditViewModel(
                (IEditableListViewModel<BomModel, Bom>)bomsEditableListViewModel,
                bomId);

            this.InitializeComponent();
        }

        /// <summary>
        /// Prevents a combo from opening it's popup view
        /// </summary>
        /// <param name="sender">The combo, the object that triggered the event</param>
        /// <param name="e">The argument of the event</param>
        private void Combo_DropDownOpened(object sender, EventArgs e)
        {
            // Closing the popup as soon as it opens keeps the combo showing its value while the
            // user cannot change it.
            ComboBox comboBox = sender as ComboBox;

            // with this it shouldn't open
            comboBox.IsDropDownOpen = false;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public BomEdit()
        {
            // With no view model given, the edit form uses the inherited DataContext.
            this.InitializeComponent();
        }
    }
}
