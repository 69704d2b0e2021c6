/*
 * Code-behind for the rebate transaction type add form, which binds to an add view model built
 * from the parent editable list view model and the entity model being added.
 */
namespace ERP.Core.UserControls.RebateTransactionTypes
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using ERP.Core.Models;
    using ERP.Core.ViewModels;
    using ERP.Database;

    /// <summary>
    /// Interaction logic for RebateTransactionTypeAdd.xaml
    /// </summary>
    public partial class RebateTransactionTypeAdd : UserControl, DynaUserControl
    {
        /// <summary>
        /// This parameterless form sets no DataContext, so the control relies on inheritance or on
        /// the markup for one.
        /// </summary>
        public RebateTransactionTypeAdd()
        {
            this.InitializeComponent();
        }

        public RebateTransactionTypeAdd(BaseInnerEditableListViewModel<RebateTransactionTypeModel, RebateTransactionType> innerEditableListViewModel, RebateTransactionTypeModel entityModel)
        {
            // Set before InitializeComponent so the bindings created from the markup resolve
            // against this view model at once.
            this.DataContext = new RebateTransactionTypeAddViewModel(innerEditableListViewModel, entityModel);
            this.InitializeComponent();
        }
    }
}
