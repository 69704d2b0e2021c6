/*
 * Action panel shared by the editable requirements list and the requirements view list. Each
 * constructor makes the given view model the DataContext before loading the layout, so the XAML
 * bindings resolve against whichever view model was passed.
 */
using ERP.Core.UserControls.Styles.Components.Grids;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.RequirementsViews;
using ERP.Database.Views;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.RequirementsView
{
    /// <summary>
    /// Interaction logic for RequirementsEditableListSelectableActions.xaml
    /// </summary>
    public partial class RequirementsEditableListSelectableActions
    {
       public RequirementsEditableListSelectableActions(RequirementsEditableListViewModel dataContext)
        {
            this.DataContext = dataContext;

            InitializeComponent();
        }

       public RequirementsEditableListSelectableActions(RequirementsViewListViewModel dataContext)
        {
            this.DataContext = dataContext;

            InitializeComponent();
        }
    }
}
