/*
 * Holds the extra search inputs behind the advanced filter of the subcontractor work catalogs
 * view, passing the owning filter view model to the base class. It supplies a supplier search with
 * adding switched off and a lookup of works that are not deleted. Both are built on first read and
 * reused.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.SuppliersView;
using ERP.Database;
using System.Collections.Generic;
using System.Linq;
using ERP.Database.Views;

namespace ERP.Core.ViewModels.SubcontractorWorkCatalogs
{
    public class SubcontractorWorkCatalogsViewAdvancedFilterViewModel : BaseViewAdvancedFilterViewModel<SubcontractorWorkCatalogItem>
    {
        private SuppliersDynaSearchListViewModel _suppliersDynaSearchListViewModel;
        private Dictionary<int, string> _subcontractorWorksComboItems;

        #region Constructors
        public SubcontractorWorkCatalogsViewAdvancedFilterViewModel(SubcontractorWorkCatalogsViewFilterViewModel filterViewModel) : base(filterViewModel)
        { }
        #endregion Constructors

        /// <summary>
        /// Created once, with CanAddPermission off so only existing suppliers can be chosen.
        /// </summary>
        public SuppliersDynaSearchListViewModel SuppliersDynaSearchListViewModel {
            get {
                if (_suppliersDynaSearchListViewModel == null)
                {
                    _suppliersDynaSearchListViewModel = new SuppliersDynaSearchListViewModel(Window);
                    _suppliersDynaSearchListViewModel.CanAddPermission = false;
                }
                return _suppliersDynaSearchListViewModel;
            }
        }

        /// <summary>
        /// Queried once and cached: works with IsDeleted set are dropped. Each label is "Code -
        /// Description" keyed by Id, for example "W01 - Paint".
        /// </summary>
        public Dictionary<int, string> SubcontractorWorksComboItems
        {
            get
            {
                if (_subcontractorWorksComboItems == null)
                {
                    using (SubcontractorWorkModel model = new SubcontractorWorkModel())
                    {
                        _subcontractorWorksComboItems = model.GetEntities(x => !x.IsDeleted, null).Select(x => new { x.Id, Text = x.Code + " - " + x.Description })
                                                             .ToDictionary(x => x.Id, x => x.Text);
                    }
                }
                return _subcontractorWorksComboItems;
            }
        }
    }
}
