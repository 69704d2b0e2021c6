namespace ERP.Core.UserControls.QualityCatalogRows
{
    using System;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    ///     Interaction logic for QualityCatalogQualityRowsEditableList.xaml.
    /// </summary>
    public partial class QualityCatalogQualityRowsEditableList : UserControl, DynaUserControl
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="QualityCatalogQualityRowsEditableList"/> class.
        /// </summary>
        public QualityCatalogQualityRowsEditableList()
        {
            // Only the markup is loaded; the handlers below keep this list read-only.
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
            // The cast yields null for any sender other than a ComboBox, which would make the next
            // line throw.
            ComboBox combo = sender as ComboBox;
            // Forcing the drop-down closed blocks changes to the selection inside the list.
            combo.IsDropDownOpen = false;
        }

        /// <summary>
        /// QualityCatalogQualityRowsDynaGrid_BeginningEdit.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void QualityCatalogQualityRowsDynaGrid_BeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {
            // Cancelling BeginningEdit on every cell keeps the grid read-only.
            e.Cancel = true;
        }
    }
}
