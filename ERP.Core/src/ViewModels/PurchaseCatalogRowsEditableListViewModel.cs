using ERP.Core.Interfaces.ViewModels.Commands;
using ERP.Core.Interfaces.ViewModels;
using ERP.Core.Models;
using ERP.Core.UserControls;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components.Exporter.FormatExporter;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using ERP.Domain.Interfaces.Sorter;
using MaterialDesignThemes.Wpf;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels
{
	/// <summary>
	/// Purchases Catalogues Rows Editable List View Model.
	/// </summary>
	public class PurchaseCatalogRowsEditableListViewModel : BaseEditableListViewModel<PurchaseCatalogRowModel, PurchaseCatalogRow>
	{
		#region Public properties

		/// <summary>
		/// Gets or sets the purchase catalogue model.
		/// </summary>
		public PurchaseCatalogModel PurchaseCatalogModel { get; set; }


		#endregion

		#region Constructors

		/// <summary>
		/// Parameters constructor.
		/// </summary>
		public PurchaseCatalogRowsEditableListViewModel(PurchaseCatalogModel purchaseCatalogModel, bool shouldPaginate = true) : base(shouldPaginate)
		{
			// Kept so the rows can be tied to the catalog they belong to.
			PurchaseCatalogModel = purchaseCatalogModel;

			IQueryBuilder<PurchaseCatalogRow> queryBuilder = new QueryBuilder<PurchaseCatalogRow>(DbSet);
			// Default sort is by Quantity converted to text, so the order is by string rather than
			// by number; for example "10" sorts before "9".
			SortableField<PurchaseCatalogRow> defaultSortableField = new SortableField<PurchaseCatalogRow>(entity => entity.Quantity.ToString(), 1, 0);
			Sorter<PurchaseCatalogRow> sorter = new Sorter<PurchaseCatalogRow>(new List<SortableField<PurchaseCatalogRow>> { defaultSortableField });
			// Pages hold 15 rows and the page selector shows at most 7 page buttons at a time.
			Paginator = new Paginator<PurchaseCatalogRow>(queryBuilder, pageSize: 15, pagesDisplayLimit: 7, sorter: sorter);
		}

		#endregion

		#region Base methods

		/// <summary>
		/// Builds and returns the specific ERP.Core.Model used to interact with the entities clicked on AffectedEditableListViewModel.
		/// </summary>
		/// <param name="entity"></param>
		/// <returns></returns>
		public override PurchaseCatalogRowModel ModelBuilder(PurchaseCatalogRow entity)
		{
			return new PurchaseCatalogRowModel(entity);
		}

		/// <summary>
		/// Adds a new empty model to the Affected Models List.
		/// </summary>
		public override void Add(object param)
		{
			// A new row starts empty and exists only in ModelsList until something else stores it;
			// nothing here writes it to the database.
			PurchaseCatalogRowModel purchaseCatalogRowModel = new PurchaseCatalogRowModel();

			ModelsList.Add(purchaseCatalogRowModel);
			// ModelsList is replaced in the notification, so the bound grid redraws with the added
			// row.
			NotifyPropertyChanged(nameof(ModelsList));
		}

		public override void Edit(PurchaseCatalogRowModel model)
		{
		}

		/// <summary>
		/// Removes the row from the in-memory list only; no database delete happens here.
		/// </summary>
		public override void Delete(PurchaseCatalogRowModel model)
		{
			ModelsList.Remove(model);
			NotifyPropertyChanged(nameof(ModelsList));
		}

		/// <summary>
		/// Build the Affected List according to the filters.
		/// </summary>
		public override void Filter()
		{
		}

		/// <summary>
		/// Implements the logic when the page is changed.
		/// </summary>
		public override void ChangePage(Page page)
		{
		}

		/// <summary>
		/// Sorts the list by the given field.
		/// </summary>
		public override void Sort(SortableField<PurchaseCatalogRow> sortableField)
		{
		}

		#endregion
	}
}
