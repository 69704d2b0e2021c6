/*
 * Hosts the edit form for a FEFCO box expression and binds it to a view model built from the
 * owning list view model and the entity being edited.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Database;
using ERP.Core.Models;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.FefcoBoxExpressions
{
    public partial class FefcoBoxExpressionEdit : UserControl, DynaUserControl
    {
        /// <summary>
        /// Sets no DataContext, so bindings use whatever the parent element or caller supplies.
        /// </summary>
        public FefcoBoxExpressionEdit()
        {
            InitializeComponent();
        }

        public FefcoBoxExpressionEdit(BaseInnerEditableListViewModel<FefcoBoxExpressionModel, FefcoBoxExpression> innerEditableListViewModel, FefcoBoxExpressionModel entityModel)
        {
            // Set before InitializeComponent so the XAML bindings resolve against this view model
            // as soon as they are created.
            this.DataContext = new FefcoBoxExpressionEditViewModel(innerEditableListViewModel, entityModel);
            this.InitializeComponent();
        }
    }
}
