/*
 * Gives one action bar that can sit on two list view models; each constructor stores the list it
 * is given as DataContext, so the same XAML binds to whichever list it is.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.BomsViews;

namespace ERP.Core.UserControls.Boms
{
    /// <summary>
    /// Lógica de interacción para BomsEditableListSelectableActions.xaml
    /// </summary>
    public partial class BomsEditableListSelectableActions : UserControl
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public BomsEditableListSelectableActions(BomsEditableListViewModel dataContext)
        {
            // The editable BOM list becomes the source of the bar's bindings.
            this.DataContext = dataContext;

            this.InitializeComponent();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public BomsEditableListSelectableActions(BomsViewListViewModel dataContext)
        {
            // Same XAML, but bound to the read-only view list; the bindings must resolve on both
            // types.
            this.DataContext = dataContext;

            this.InitializeComponent();
        }
    }
}
