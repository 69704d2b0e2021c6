using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Domain.Components;
using System.Data.SqlTypes;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// View model for the BOM routing view.
    /// </summary>
    public class BomRoutingViewViewModel : BaseViewViewModel<BomRoutingModel, ERP.Database.BomRouting>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BomRoutingViewViewModel"/> class.
        /// </summary>
        /// <param name="editableListViewModel">The editable list view model for BOM routings.</param>
        /// <param name="model">The model for the BOM routing view.</param>
        public BomRoutingViewViewModel(IEditableListViewModel<BomRoutingModel, ERP.Database.BomRouting> editableListViewModel, BomRoutingModel model)
            : base(editableListViewModel, model)
        {
        }
    }
}
