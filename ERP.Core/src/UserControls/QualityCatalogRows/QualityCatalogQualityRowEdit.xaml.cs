namespace ERP.Core.UserControls.QualityCatalogRows
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using ERP.Core.Models;
    using ERP.Core.ViewModels;

    /// <summary>
    ///     Interaction logic for QualityCatalogQualityRowEdit.xaml.
    /// </summary>
    public partial class QualityCatalogQualityRowEdit : UserControl, DynaUserControl
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="QualityCatalogQualityRowEdit"/> class.
        /// </summary>
        public QualityCatalogQualityRowEdit()
        {
            // No DataContext is assigned here, so the controls bind to whatever DataContext they
            // inherit.
            this.InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="QualityCatalogQualityRowEdit"/> class.
        /// </summary>
        /// <param name="innerEditableListViewModel">
        /// The <see cref="QualityCatalogQualityRowsInnerEditableListViewModel"/> instance.
        /// </param>
        /// <param name="model">
        /// The <see cref="QualityCatalogQualityRowModel"/> instance.
        /// </param>
        public QualityCatalogQualityRowEdit(QualityCatalogQualityRowsInnerEditableListViewModel innerEditableListViewModel, QualityCatalogQualityRowModel model)
        {
            // Assigning DataContext ahead of InitializeComponent lets bindings resolve to the edit
            // view model immediately. The inner list view model and the row model are passed as
            // received.
            this.DataContext = new QualityCatalogQualityRowEditViewModel(innerEditableListViewModel, model);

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
            // A non-ComboBox sender leaves combo null, and the following assignment would throw.
            ComboBox combo = sender as ComboBox;
            // The drop-down is closed at once, so this combo's selection cannot be changed from
            // its list.
            combo.IsDropDownOpen = false;
        }
    }
}
