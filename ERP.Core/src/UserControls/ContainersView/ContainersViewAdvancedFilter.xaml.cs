using ERP.Core.ViewModels;
using ERP.Core.ViewModels.ContainersView;
using ERP.Database.Views;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ContainersView
{
	/// <summary>
	/// Logica di interazione per ContainersViewAdvancedFilter.xaml
	/// </summary>
	public partial class ContainersViewAdvancedFilter : UserControl, DynaUserControl
	{
        /// <summary>
        /// ContainersViewAdvancedFilter constructor
        /// </summary>
        public ContainersViewAdvancedFilter()
		{
			// Parameterless form sets no DataContext, so the view inherits one from its parent or
			// gets it assigned by whoever hosts it.
			InitializeComponent();
		}

        /// <summary>
        /// ContainersViewAdvancedFilter constructor
        /// </summary>
        /// <param name="filterViewModel"></param>
        public ContainersViewAdvancedFilter(BaseViewFilterViewModel<ContainerItem> filterViewModel)
        {
            // DataContext is set before InitializeComponent so bindings parsed from the XAML
            // resolve against this view model at once instead of first failing on a null context.
            DataContext = new ContainersViewAdvancedFilterViewModel(filterViewModel);

            InitializeComponent();
        }
    }
}
