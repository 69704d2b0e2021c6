using ERP.Core.Models;
using ERP.Core.ViewModels.TripRows;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Defines the <see cref="ITripAddEditViewModel" />.
    /// </summary>
    public interface ITripAddEditViewModel
    {
        /// <summary>
        /// Gets or sets the Model.
        /// </summary>
        TripModel Model { get; set; }

        /// <summary>
        /// Gets the TripRowsInnerEditableListViewModel.
        /// </summary>
        TripRowsInnerEditableListViewModel TripRowsInnerEditableListViewModel { get; }

        /// <summary>
        /// Gets or sets the DbContext.
        /// </summary>
        ErpDatabaseContainer DbContext { get; set; }
    }
}
