/*
 * Hosts the add form for a FEFCO box expression and binds it to a view model built from the owning
 * list view model and the entity being created.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Database;
using ERP.Core.Models;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.FefcoBoxExpressions
{
    public partial class FefcoBoxExpressionAdd : UserControl, DynaUserControl
    {
        /// <summary>
        /// Sets no DataContext, so bindings use whatever the parent element or caller supplies.
        /// </summary>
        public FefcoBoxExpressionAdd()
        {
            InitializeComponent();
        }

        public FefcoBoxExpressionAdd(BaseInnerEditableListViewModel<FefcoBoxExpressionModel, FefcoBoxExpression> innerEditableListViewModel, FefcoBoxExpressionModel entityModel)
        {
            // Assigned before InitializeComponent so the XAML bindings find the view model as soon
            // as they are created.
            this.DataContext = new FefcoBoxExpressionAddViewModel(innerEditableListViewModel, entityModel);
            this.InitializeComponent();
        }
    }
}
