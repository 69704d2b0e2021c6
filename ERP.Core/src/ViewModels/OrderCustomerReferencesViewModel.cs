using ERP.Core.Models;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// The customer references of an order, shown in their own window from the order lists.
    /// </summary>
    public class OrderCustomerReferencesViewModel : Base.BaseViewModel
    {
        public OrderCustomerReferencesViewModel(OrderModel model, bool readOnly = false) : base(true)
        {
            Model = model;
            ReadOnly = readOnly;
        }

        /// <summary>
        /// The order whose references are shown.
        /// </summary>
        public OrderModel Model { get; }

        /// <summary>
        /// The references are shown without being edited.
        /// </summary>
        public bool ReadOnly { get; }
    }
}
