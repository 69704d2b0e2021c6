using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.Base;
using ERP.Database.DynaSearchs;
using System.Windows.Controls;
using ERP.Core.UserControls.ProductionOrderRows;

namespace ERP.Core.ViewModels.ProductionOrderRows
{
    /// <summary>
    /// ViewModel per la lista dinamica delle righe degli ordini di produzione
    /// </summary>
    public class ProductionOrderRowsDynaSearchListViewModel : BaseDynaSearchListViewModel<ProductionOrderRowDynaSearchItem>
    {
        /// <summary>
        /// Campo privato per il filtro della ricerca
        /// </summary>
        private ProductionOrderRowsDynaSearchFilterViewModel _filterViewModel;

        #region Init

        /// <summary>
        /// ViewModel per il filtro della ricerca
        /// </summary>
        public override BaseDynaSearchFilterViewModel<ProductionOrderRowDynaSearchItem> FilterViewModel
        {
            // Built on first read and then reused, so every read returns the same filter instance
            // and its state is kept between searches.
            get
            {
                // Not thread-safe: two first reads from different threads could each create an
                // instance.
                if (_filterViewModel == null)
                    _filterViewModel = new ProductionOrderRowsDynaSearchFilterViewModel(BuildList);
                return _filterViewModel;
            }
        }

        /// <summary>
        /// Costruttore
        /// </summary>
        /// <param name="id">L'id del DynaSearch dal database</param>
        /// <param name="dynaWindow">La finestra di dynaSearch</param>
        public ProductionOrderRowsDynaSearchListViewModel(int id, DynaWindow dynaWindow = null) : base(id, dynaWindow)
        {
        }

        /// <summary>
        /// Costruttore per crearne uno nuovo
        /// </summary>
        /// <param name="dynaWindow">La finestra di dynaSearch</param>
        public ProductionOrderRowsDynaSearchListViewModel(DynaWindow dynaWindow = null) : base(dynaWindow)
        {

        }

        /// <summary>
        /// Restituisce la finestra di DynaSearch in risposta al caso in cui l'utente voglia aprirla come finestra di ricerca<br></br>
        /// </summary>
        public override DynaSearchListWindow GetSearchListWindow()
        {
            // The list control binds to this view model, so the search window shows the same list,
            // filter and commands as the hosting view.
            UserControl userControl = new ProductionOrderRowsDynaSearchList() { DataContext = this };
            return new DynaSearchListWindow(userControl);
        }

        #endregion

        #region Commands

        /// <summary>
        /// Il comando non è disponibile
        /// </summary>
        public override bool CanAdd(object param)
        {
            // Always false, so adding rows is never offered from this list; Add below is empty
            // accordingly.
            return false;
        }

        /// <summary>
        /// Se si vuole aprire la finestra in risposta ad un doppio click, il comando non è disponibile
        /// </summary>
        public override bool CanOpenWindow(ProductionOrderRowDynaSearchItem searchItem)
        {
            // Always false, so a double-click on a row never opens a detail window, whatever the
            // item.
            return false;
        }

        /// <summary>
        /// Aggiungi
        /// </summary>
        public override void Add(object param)
        {
        }

        #endregion
    }
}
