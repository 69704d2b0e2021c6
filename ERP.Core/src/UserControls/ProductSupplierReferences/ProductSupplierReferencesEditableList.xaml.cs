using System;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductSupplierReferences
{
    /// <summary>
    /// Logica di interazione per ProductSupplierReferencesEditableList.xaml
    /// </summary>
    public partial class ProductSupplierReferencesEditableList : UserControl, DynaUserControl
    {
        public ProductSupplierReferencesEditableList()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// I nostri combobox sono editable, ciò provoca l'apertura automatica della tendina
        /// quando si utilizza la rotella per cambiare il elemento selezionato
        /// Questo evento viene chiamanto ogni qualvolta viene aperta la tendina di un combobox
        /// lo facciamo chiudere subito
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Combo_DropDownOpened(object sender, EventArgs e)
        {
            // Assumes the handler is attached only to ComboBox controls; any other sender would
            // cause a null reference here.
            ComboBox comboBox = sender as ComboBox;
            // Closing the drop-down at once lets the mouse wheel change the selection without the
            // list popping open.
            comboBox.IsDropDownOpen = false;
        }
    }
}
