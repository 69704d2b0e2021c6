namespace ERP.Core.UserControls.QualityCatalogRows
{
    using System;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    ///     Interaction logic for QualityCatalogPaperTypeRowsEditableList.xaml.
    /// </summary>
    public partial class QualityCatalogPaperTypeRowsEditableList : UserControl, DynaUserControl
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="QualityCatalogPaperTypeRowsEditableList"/> class.
        /// </summary>
        public QualityCatalogPaperTypeRowsEditableList()
        {
            // This loads the markup only; the combo and grid handlers below make the list
            // read-only.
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
            // A sender that is not a ComboBox gives null here and a NullReferenceException on the
            // next line.
            ComboBox combo = sender as ComboBox;
            // The drop-down is shut at once, so the displayed choice cannot be altered in this
            // list.
            combo.IsDropDownOpen = false;
        }

        /// <summary>
        /// QualityCatalogPaperTypeRowsDynaGrid_BeginningEdit.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void QualityCatalogPaperTypeRowsDynaGrid_BeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {
            // Every edit attempt is cancelled, so grid cells never switch into edit mode.
            e.Cancel = true;
        }
    }
}
