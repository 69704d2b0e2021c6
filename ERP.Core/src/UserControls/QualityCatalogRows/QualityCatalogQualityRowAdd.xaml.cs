namespace ERP.Core.UserControls.QualityCatalogRows
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using ERP.Core.Models;
    using ERP.Core.ViewModels;

    /// <summary>
    ///     Interaction logic for QualityCatalogQualityRowAdd.xaml.
    /// </summary>
    public partial class QualityCatalogQualityRowAdd : UserControl, DynaUserControl
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="QualityCatalogQualityRowAdd"/> class.
        /// </summary>
        public QualityCatalogQualityRowAdd()
        {
            // The designer-style constructor sets no DataContext; the two-argument overload
            // supplies the add view model.
            this.InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="QualityCatalogQualityRowAdd"/> class.
        /// </summary>
        /// <param name="innerEditableListViewModel">
        /// The <see cref="QualityCatalogQualityRowsInnerEditableListViewModel"/> instance.
        /// </param>
        /// <param name="model">
        /// The <see cref="QualityCatalogQualityRowModel"/> instance.
        /// </param>
        public QualityCatalogQualityRowAdd(QualityCatalogQualityRowsInnerEditableListViewModel innerEditableListViewModel, QualityCatalogQualityRowModel model)
        {
            // DataContext is set before InitializeComponent so bindings see the add view model as
            // they are created. The inner list view model and the row model are forwarded as
            // given.
            this.DataContext = new QualityCatalogQualityRowAddViewModel(innerEditableListViewModel, model);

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
            // When the sender is not a ComboBox the cast gives null, and setting IsDropDownOpen on
            // the next line then throws; attach this handler only to combo boxes.
            ComboBox combo = sender as ComboBox;
            // Closing the list as soon as it opens keeps this combo's value from being changed
            // through the drop-down on this form.
            combo.IsDropDownOpen = false;
        }
    }
}
