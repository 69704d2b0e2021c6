/*
 * Backs the invoice search list. On first access it creates an InvoicesDynaSearchFilterViewModel
 * and passes BuildList as that filter's callback, so filtering rebuilds this list. It supplies a
 * window hosting InvoicesDynaSearchList with this instance as its DataContext. CanOpenWindow and
 * CanAdd always return false, and Add does nothing.
 */
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Invoices;
using ERP.Core.ViewModels.Base;
using ERP.Database.DynaSearchs;

namespace ERP.Core.ViewModels.Invoices
{
    public class InvoicesDynaSearchListViewModel : BaseDynaSearchListViewModel<InvoiceDynaSearchItem>
    {
        private InvoicesDynaSearchFilterViewModel _filterViewModel;

        public override BaseDynaSearchFilterViewModel<InvoiceDynaSearchItem> FilterViewModel
        {
            get
            {
                // The filter viewmodel is created on first read and reused afterwards, so its
                // filter text and state last as long as this list viewmodel.
                if (_filterViewModel == null)
                {
                    // BuildList is converted to the Func<Task> the constructor expects.
                    _filterViewModel = new InvoicesDynaSearchFilterViewModel(BuildList);
                }
                return _filterViewModel;
            }
        }

        /// <summary>
        /// Both constructors forward their arguments to the base class unchanged. dynaWindow
        /// defaults to null.
        /// </summary>
        public InvoicesDynaSearchListViewModel(int id, DynaWindow dynaWindow = null) : base(id, dynaWindow)
        {
            
        }

        public InvoicesDynaSearchListViewModel(DynaWindow dynaWindow = null) : base(dynaWindow)
        {
            
        }

        /// <summary>
        /// This override is empty, so shouldLoadAdvancedFilters has no effect here.
        /// </summary>
        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
           
        }

        public override DynaSearchListWindow GetSearchListWindow()
        {
            // Each call builds a new window and a new view. Setting DataContext to this makes the
            // view's bindings resolve against this viewmodel.
            return new DynaSearchListWindow(new InvoicesDynaSearchList() { DataContext = this });
        }

        public override bool CanOpenWindow(InvoiceDynaSearchItem searchItem)
        {
            // Returns false for every searchItem, whatever its content.
            return false;
        }

        public override bool CanAdd(object param)
        {
            // Returns false for any param.
            return false;
        }

        public override void Add(object param)
        {
        }
    }
}
