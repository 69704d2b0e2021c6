/*
 * Backs the read-only view of a single intervention checklist row. It exposes a product search
 * list view model, built from the row's product id the first time it is read.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Database;
using ERP.Domain.Utilities.Dictionary;
using System.Collections.Generic;

namespace ERP.Core.ViewModels
{
    public class InterventionCheckListRowViewViewModel : BaseViewViewModel<InterventionCheckListRowModel, InterventionCheckListRow>
    {

        /// <summary>
        /// Stays null until the property is first read.
        /// </summary>
        private ProductsSearchListViewModel _productsSearchListViewModel;
        #region Properties

        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
			get
			{
				if (_productsSearchListViewModel == null)
				{
					// Built on the first read, so Model and Window must already be set. A null
					// ProductId becomes 0.
					_productsSearchListViewModel = new ProductsSearchListViewModel(Model.Entity.ProductId.GetValueOrDefault(), Window);
				}
				return _productsSearchListViewModel;
			}
			set
			{
				// Replaces the cached instance. Later reads return it as long as it is not null.
				_productsSearchListViewModel = value;
			}
		}
		#endregion
		#region Constructor
		public InterventionCheckListRowViewViewModel(IViewListViewModel<InterventionCheckListRowModel, InterventionCheckListRow> viewListViewModel, InterventionCheckListRowModel model)
            : base(viewListViewModel, model)
        {
            // Model is assigned again after the base constructor runs.
            Model = model;
        }
        #endregion
    }
}
