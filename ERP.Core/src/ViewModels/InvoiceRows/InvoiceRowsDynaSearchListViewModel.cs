/*
 * Provides a read-only search list of invoice rows. It creates its filter view model with
 * BuildList as the callback, so a filter change rebuilds the list. It opens as an
 * InvoiceRowsDynaSearchList inside a DynaSearchListWindow with itself as DataContext. Opening a
 * record and adding a row are both refused.
 */
using ERP.Core.Interfaces;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.InvoiceRows;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Database.DynaSearchs;
using System.Data.Entity;
using System.Windows;

namespace ERP.Core.ViewModels.InvoiceRows
{
    public class InvoiceRowsDynaSearchListViewModel : BaseDynaSearchListViewModel<InvoiceRowDynaSearchItem>
    {
        #region Constructores y destructores

        /// <summary>
        /// Both constructors pass true as the last base argument; one of them also forwards an id.
        /// </summary>
        public InvoiceRowsDynaSearchListViewModel(int id, DynaWindow dynaWindow = null) : base(id, dynaWindow, true)
        {
        }

        public InvoiceRowsDynaSearchListViewModel(DynaWindow dynaWindow = null) : base(dynaWindow, true)
        {
        }

        #endregion

        #region Atributos y proiedades
        InvoiceRowsDynaSearchFilterViewModel _filterViewModel;
        /// <summary>
        /// Created on first read and never replaced, since there is no setter. Passing BuildList
        /// lets the filter rebuild this list.
        /// </summary>
        public override BaseDynaSearchFilterViewModel<InvoiceRowDynaSearchItem> FilterViewModel
        {
            get
            {
                if (_filterViewModel == null)
                {
                    _filterViewModel = new InvoiceRowsDynaSearchFilterViewModel(BuildList);
                }
                return _filterViewModel;
            }
        }
        #endregion

        #region Metodos
        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
        }
        #endregion

        #region IUserControlViewModel
        /// <summary>
        /// Each call creates a new window and view, both bound to this same view model.
        /// </summary>
        public override DynaSearchListWindow GetSearchListWindow()
        {
            return new DynaSearchListWindow(new InvoiceRowsDynaSearchList() { DataContext = this });
        }
        #endregion

        #region Permissions
        /// <summary>
        /// Returns false for every item, so no search result can be opened in its own window.
        /// </summary>
        public override bool CanOpenWindow(InvoiceRowDynaSearchItem searchItem)
        {
            return false;
        }

        /// <summary>
        /// Adding is always refused, and Add below does nothing.
        /// </summary>
        public override bool CanAdd(object param)
        {
            return false;
        }

        public override void Add(object param)
        {
        }
        #endregion
    }
}
