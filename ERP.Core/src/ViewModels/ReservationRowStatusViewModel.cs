/*
 * Paged list of reservation rows, 15 per page with up to 7 page links, sorted by reservation date,
 * document number and row number, all descending. Reading FilterModel the first time subscribes
 * OnPropertyChanged to the base filter model and to its entity, so any change runs the filter
 * callback, which calls Filter. In this class Filter, Sort and View have empty bodies. ChangePage
 * rebuilds the list for the requested page through BuildList.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Sorter;
using ERP.Core.ViewModels.ReservationRows;
using System.Collections.Generic;
using System.Linq.Expressions;
using ERP.Domain.Interfaces.Models;
using System.ComponentModel;
using ERP.Domain.Interfaces.Queries;

namespace ERP.Core.ViewModels
{
	public class ReservationRowStatusViewModel : BaseViewListViewModel<ReservationRowModel, ReservationRow>
	{
		public bool _isFiltering;
		private ReservationRowFilterModel _baseFilterModel;
		private IFilterModel<ReservationRow, IGenericTable<ITableField>> _filterModel;
		private ReservationModel _reservationModel;

		public bool IsFiltering
		{
			get
			{
				return _isFiltering;
			}
			set
			{
				_isFiltering = value;
				this.NotifyPropertyChanged("IsFiltering");
			}
		}

		public ReservationRowFilterModel BaseFilterModel
		{
			get
			{
				if (this._baseFilterModel == null)
				{
					this._baseFilterModel = new ReservationRowFilterModel();
				}

				return this._baseFilterModel;
			}
			set
			{
				this._baseFilterModel = value;
				this.NotifyPropertyChanged("BaseFilterModel");
			}
		}

		/// <summary>
		/// The first read wires both change subscriptions and the callback; a value assigned
		/// through the setter is used as is, with no wiring.
		/// </summary>
		public override IFilterModel<ReservationRow, IGenericTable<ITableField>> FilterModel
		{
			get
			{
				if (this._filterModel == null)
				{
					this.BaseFilterModel.PropertyChanged += OnPropertyChanged;
					this._filterModel = this.BaseFilterModel.FilterModel;
					this._filterModel.Entity.PropertyChanged += OnPropertyChanged;
					this._filterModel.OnFilterCallback = () => this.Filter();
				}

				return this._filterModel;
			}
			set
			{
				this._filterModel = value;
				this.NotifyPropertyChanged("FilterModel");
			}
		}

		public void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Uses the field directly, so this handler works only after FilterModel has been read
			// once.
			this._filterModel.OnFilterCallback();
		}

		/// <summary>
		/// Setting both models to null makes the FilterModel read below build a fresh
		/// ReservationRowFilterModel and rewire it. The getter has already subscribed, so the -=
		/// then += leaves exactly one BaseFilterModel subscription.
		/// </summary>
		public override void ClearFilter(object param)
		{
			this.BaseFilterModel = null;
			this.FilterModel = null;
			this.IsFiltering = false;

			this.NotifyPropertyChanged("FilterModel");
			this.NotifyPropertyChanged("BaseFilterModel");

			this.FilterModel.OnFilterCallback();

			this.BaseFilterModel.PropertyChanged -= this.OnPropertyChanged;
			this.BaseFilterModel.PropertyChanged += this.OnPropertyChanged;
		}

		public ReservationModel ReservationModel { get { return this._reservationModel; } set { this._reservationModel = value; this.NotifyPropertyChanged("ReservationModel"); } }
		public ReservationRowsAdvancedFilterViewModel ReservationRowsAdvancedFilterViewModel { get; set; }

		/// <summary>
		/// Same as the other constructor, with no list to share.
		/// </summary>
		public ReservationRowStatusViewModel(bool shouldPaginate = true) : this(null, shouldPaginate) { }

		public ReservationRowStatusViewModel(ReservationRowsViewListViewModel reservationModel, bool shouldPaginate = true) : base(shouldPaginate)
		{
			// The query builder works on the shared DbSet from BaseModel.
			IQueryBuilder<ReservationRow> queryBuilder = new QueryBuilder<ReservationRow>(dbSet: BaseModel<ReservationRow, IGenericTable<ITableField>>.DbSet);

			// --- The sortable fields. ---
			List<SortableField<ReservationRow>> sortableFields = new List<SortableField<ReservationRow>>()
			{
				new SortableField<ReservationRow>(entity => entity.Reservation.DocumentDate, SortDirection.Descending, 0),
				new SortableField<ReservationRow>(entity => entity.Reservation.DocumentNumber, SortDirection.Descending, 1),
				new SortableField<ReservationRow>(entity => entity.RowNumber.ToString(), SortDirection.Descending, 2),
			};

			// Indices 0 to 2 set the sort priority. Row number is sorted as text, so rows 1, 2, 9
			// and 10 come out as 9, 2, 10, 1.
			ISorter<ReservationRow> sorter = new Sorter<ReservationRow>(sortableFields: sortableFields);

			if (reservationModel != null)
			{
				// Shares the ModelsList of the given list view model instead of starting a new
				// one.
				this.ModelsList = reservationModel.ModelsList;
			}

			this.Paginator = new Paginator<ReservationRow>(queryBuilder: queryBuilder, pageSize: 15, pagesDisplayLimit: 7, sorter: sorter);
		}

		public override ReservationRowModel ModelBuilder(ReservationRow entity)
		{
			return new ReservationRowModel(entity);
		}

		public override void View(ReservationRowModel model)
		{
		}

		public override void ChangePage(Page page)
		{
			// Rebuilds the shown rows for the requested page, wrapping each entity through
			// ModelBuilder.
			this.BuildList(this.ModelBuilder, page);
		}

		public override void Sort(SortableField<ReservationRow> sortableField)
		{
		}

		public override void Filter()
		{
		}
	}
}
