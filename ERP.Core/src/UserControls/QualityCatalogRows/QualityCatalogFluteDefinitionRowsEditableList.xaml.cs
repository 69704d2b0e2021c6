namespace ERP.Core.UserControls.QualityCatalogRows
{
    using System;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    ///     Interaction logic for QualityCatalogFluteDefinitionRowsEditableList.xaml.
    /// </summary>
    public partial class QualityCatalogFluteDefinitionRowsEditableList : UserControl, DynaUserControl
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="QualityCatalogFluteDefinitionRowsEditableList"/> class.
        /// </summary>
        public QualityCatalogFluteDefinitionRowsEditableList()
        {
            // Only the markup is loaded here; the handlers below are attached from the markup and
            // keep the grid read-only.
            this.InitializeComponent();
        }

        /// <summary>
        /// Combo_DropDownOpened.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The <see cref="EventArgs"/> instance.
        /// </param>
        private void Combo_DropDownOpened(object sender, EventArgs e)
        {
            // The "as" cast yields null when the sender is not a ComboBox, and the next line would
            // then throw; the handler should stay attached to combo boxes only.
            ComboBox combo = sender as ComboBox;
            // Closing the drop-down as soon as it opens keeps the selection from being changed in
            // this list.
            combo.IsDropDownOpen = false;
        }

        /// <summary>
        /// QualityCatalogFluteDefinitionsDynaGrid_BeginningEdit.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void QualityCatalogFluteDefinitionsDynaGrid_BeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {
            // Cancelling every BeginningEdit stops in-place cell editing in the grid.
            e.Cancel = true;
        }
    }
}
