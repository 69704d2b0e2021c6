namespace ERP.Core.UserControls.DynaDeposits
{
    using System.ComponentModel.DataAnnotations;
    using System.Windows.Controls;

    using ERP.Core.Models;
    using ERP.Core.UserControls.Styles.Components;
    using ERP.Core.ViewModels;
    using ERP.Database;
    using ERP.Domain;

    /// <summary>
    /// Interaction logic for DynaDepositEdit.xaml
    /// </summary>
    public partial class DynaDepositEdit : UserControl, DynaUserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DynaDepositEdit"/> class.
        /// </summary>
        public DynaDepositEdit()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DynaDepositEdit"/> class.
        /// </summary>
        /// <param name="editableListViewModel">Model of the deposits editable list.</param>
        /// <param name="depositId">Id of the selected deposit.</param>
        public DynaDepositEdit(DynaDepositsEditableListViewModel editableListViewModel, int depositId)
        {
            // The DataContext is set before the markup loads, so bindings resolve against the edit
            // view model immediately.
            this.DataContext = new DynaDepositEditViewModel(editableListViewModel, depositId);
            this.InitializeComponent();
        }
    }
}
