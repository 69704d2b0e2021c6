using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Item of a sales order row's delivery list: one delivery, edited in place, or only shown
    /// when the list is a view.
    /// </summary>
    public class DeliveryCollectionItemViewModel : BaseCollectionItemViewModel<DeliveryModel, Delivery>
    {
        public DeliveryCollectionItemViewModel(DeliveryModel model, UserControls.ApplicationFunctionalities.Templates.Windows.DynaWindow window, ErpDatabaseContainer dbContext,
            DeliveriesInnerEditableListViewModel deliveriesInnerEditableListViewModel, bool isView) : base(model, window, dbContext, deliveriesInnerEditableListViewModel)
        {
            IsView = isView;
        }

        /// <summary>
        /// True when the delivery is only shown, not edited.
        /// </summary>
        public bool IsView { get; }
    }
}
