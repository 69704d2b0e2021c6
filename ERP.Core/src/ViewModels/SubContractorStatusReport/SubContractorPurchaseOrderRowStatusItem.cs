/*
 * A display item wrapping one subcontractor purchase order row status result and deriving display
 * values from it. Movements are not loaded when the item is constructed. RunLoadMovements calls
 * the injected loader with the row's PurchaseOrderRowId and assigns the result to Movements, which
 * raises a change notification.
 */
using System;
using System.Collections.ObjectModel;
using ERP.Database;
using ERP.Database.Views;

namespace ERP.Core.ViewModels.SubContractorStatusReport
{
    public class SubContractorPurchaseOrderRowStatusItem : BaseViewItem
    {
        #region Properties

        public GetSubContractorPurchaseOrderRowStatusResult Status { get; set; }

        /// <summary>
        /// A public field, not a property. It must be non-null when RunLoadMovements is called, and
        /// it receives the purchase order row id.
        /// </summary>
        public Func<int, ObservableCollection<GetSubContractorPurchaseOrderRowStatusRowDetailResult>> LoadMovements;
        private ObservableCollection<GetSubContractorPurchaseOrderRowStatusRowDetailResult> _movements { get; set; }

        public ObservableCollection<GetSubContractorPurchaseOrderRowStatusRowDetailResult> Movements
        {
            get
            {
                return _movements;
            }
            set
            {
                _movements = value;
                NotifyPropertyChanged("Movements");
            }
        }
        /// <summary>
        /// Puts Progress into four bands, checked from the highest: 100 or more gives 1, 80 or more
        /// gives 2, 50 or more gives 3, anything lower gives 4. For example, 85 gives 2 and 30
        /// gives 4. Status must be set, and no change notification is raised.
        /// </summary>
        public int ProgressLevel
        {
            get
            {
                if (Status.Progress >= 100)
                    return 1;

                if (Status.Progress >= 80)
                    return 2;

                if (Status.Progress >= 50)
                    return 3;

                return 4;
            }
        }
        /// <summary>
        /// Returns the localized Yes text when the purchase order row is closed and No otherwise.
        /// It is looked up again on every read.
        /// </summary>
        public string TranslatedPurchaseOrderRowIsClosed
        {
            get
            {
                if (!Status.PurchaseOrderRowIsClosed)
                    return App.Resources.GetByKey("Default.Actions.No.Button.Text");
                else
                    return App.Resources.GetByKey("Default.Actions.Yes.Button.Text");
            }
        }

        /// <summary>
        /// Same Yes/No mapping, but for the production order row's closed flag.
        /// </summary>
        public string TranslatedProductionOrderRowIsClosed
        {
            get
            {
                if (!Status.ProductionOrderRowIsClosed)
                    return App.Resources.GetByKey("Default.Actions.No.Button.Text");
                else
                    return App.Resources.GetByKey("Default.Actions.Yes.Button.Text");
            }
        }

        #endregion Properties

        #region Constructors

        public SubContractorPurchaseOrderRowStatusItem(GetSubContractorPurchaseOrderRowStatusResult status, Func<int, ObservableCollection<GetSubContractorPurchaseOrderRowStatusRowDetailResult>> loadMovements)
        {
            Status = status;
            LoadMovements = loadMovements;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Replaces the whole Movements collection with the loader's result, so bindings see a new
        /// collection rather than a modified one.
        /// </summary>
        public void RunLoadMovements()
        {
            Movements = LoadMovements.Invoke(Status.PurchaseOrderRowId);
        }

        #endregion Methods
    }
}
