/*
 * Binds the BOM view list to a fresh BomsViewListViewModel, built either with that type's default
 * constructor or with explicit flags for the advanced filter and the list build.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.BomsViews;

namespace ERP.Core.UserControls.Boms
{
    /// <summary>
    /// Lógica de interacción para BomsViewList.xaml
    /// </summary>
    public partial class BomsViewList : UserControl
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public BomsViewList()
        {
            // Relies on whatever defaults BomsViewListViewModel's parameterless constructor
            // applies.
            this.DataContext = new BomsViewListViewModel();

            this.InitializeComponent();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public BomsViewList(bool shouldLoadAdvancedFilter, bool shouldBuildList = true)
        {
            // shouldBuildList defaults to true, so callers usually pass only the filter flag.
            this.DataContext = new BomsViewListViewModel(shouldLoadAdvancedFilter, shouldBuildList);

            this.InitializeComponent();
        }
    }
}
