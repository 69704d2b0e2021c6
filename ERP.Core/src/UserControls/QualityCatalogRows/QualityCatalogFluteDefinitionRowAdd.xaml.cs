namespace ERP.Core.UserControls.QualityCatalogRows
{
    using System.Windows;
    using System.Windows.Controls;
    using ERP.Core.Models;
    using ERP.Core.ViewModels;

    /// <summary>
    ///     Interaction logic for QualityCatalogFluteDefinitionRowAdd.xaml.
    /// </summary>
    public partial class QualityCatalogFluteDefinitionRowAdd : UserControl, DynaUserControl
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="QualityCatalogFluteDefinitionRowAdd"/> class.
        /// </summary>
        public QualityCatalogFluteDefinitionRowAdd()
        {
            // The parameterless constructor leaves DataContext unset, so bindings in the markup
            // resolve against whatever DataContext the control inherits from its parent.
            this.InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="QualityCatalogFluteDefinitionRowAdd"/> class.
        /// </summary>
        /// <param name="editableListViewModel">
        /// The <see cref="QualityCatalogFluteDefinitionRowsInnerEditableListViewModel"/> instance.
        /// </param>
        /// <param name="model">
        /// The <see cref="QualityCatalogFluteDefinitionRowModel"/> instance.
        /// </param>
        public QualityCatalogFluteDefinitionRowAdd(QualityCatalogFluteDefinitionRowsInnerEditableListViewModel editableListViewModel, QualityCatalogFluteDefinitionRowModel model)
        {
            // DataContext is assigned before InitializeComponent, so bindings created while the
            // markup loads already see the add view model. The list view model and the row model
            // go to it unchanged.
            this.DataContext = new QualityCatalogFluteDefinitionRowAddViewModel(editableListViewModel, model);

            this.InitializeComponent();
        }
    }
}
