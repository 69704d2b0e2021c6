using ERP.Core.Models;
using ERP.Core.ViewModels;

using System.Windows.Controls;

namespace ERP.Core.UserControls.Geographics.Regions
{
    /// <summary>
    /// Add
    /// </summary>
    public partial class RegionAdd : UserControl, DynaUserControl
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="RegionAdd"/> class.
        /// </summary>
        public RegionAdd()
        {
            // Parameterless form loads only the layout and attaches no region view model.
            InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RegionAdd"/> class.
        /// </summary>
        /// <param name="editableListViewModel">The models editable list view model.</param>
        /// <param name="model">The model.</param>
        public RegionAdd(RegionsEditableListViewModel editableListViewModel, RegionModel model)
        {
            // The add view model gets the regions list and the region model, so a confirmed region
            // is handled through that list.
            DataContext = new RegionAddViewModel(editableListViewModel, model);

            // Kept after the DataContext assignment so the region fields bind to the add view
            // model on load.
            InitializeComponent();
        }

        #endregion Constructors
    }
}
