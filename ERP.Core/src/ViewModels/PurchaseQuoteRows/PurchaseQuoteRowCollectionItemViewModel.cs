/*
 * Wraps one purchase quote row for display in a collection. It adds check and edit-mode flags that
 * raise change notifications, and a computed CanConvertToOrder.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;

namespace ERP.Core.ViewModels.PurchaseQuoteRows
{
    public class PurchaseQuoteRowCollectionItemViewModel : BaseCollectionItemViewModel<PurchaseQuoteRowModel, PurchaseQuoteRow>
    {
        private bool _isChecked;
        private bool _isEditMode;

        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                _isChecked = value;
                NotifyPropertyChanged(nameof(IsChecked));
            }
        }

        public bool IsEditMode
        {
            get { return _isEditMode; }
            set
            {
                _isEditMode = value;
                NotifyPropertyChanged(nameof(IsEditMode));
            }
        }

        /// <summary>
        /// Recomputed on every read, and no change notification is raised for this property itself.
        /// Because &amp;&amp; short-circuits, the static conversion check on the entity runs only
        /// while IsEditMode is true.
        /// </summary>
        public bool CanConvertToOrder => IsEditMode && PurchaseQuoteRowModel.CanConvertToPurchaseOrder(Model.Entity);

        public PurchaseQuoteRowCollectionItemViewModel(PurchaseQuoteRowModel model, DynaWindow window, ErpDatabaseContainer dbContext) : base(model, window, dbContext) { }
    }
}
