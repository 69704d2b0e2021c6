using ERP.Core.Models;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace ERP.Core.ViewModels
{
	/// <summary>
	/// Modelo de vista que se usa para el filtro de entidades <see cref="ERP.Database.QualityCatalog" />.
	/// </summary>
	public class QualityCatalogsFilterViewModel : BaseFilterViewModel<QualityCatalogModel, QualityCatalog>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="QualityCatalogsFilterViewModel"/> class.
		/// </summary>
		public QualityCatalogsFilterViewModel(Action filter) : base(null, true)
		{
			// Stored before InitializeViewModel runs so the filter action is already set when
			// fields are built.
			FilterAction = filter;
			InitializeViewModel();
		}

		#region BaseFilterViewModel Methods

		/// <summary>
		/// Initializes the view model.
		/// </summary>
		/// <param name="shouldLoadAdvancedFilters">If false, just set the URL parameters. (Used by the URLGenerator methods to avoid unnecessary
		/// loadings)</param>
		public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
		{
			// The first four fields match the typed text as a substring of code, external code,
			// supplier name or customer name.
			FilterableFields = new List<FilterableField<QualityCatalog>>
			{
				new FilterableField<QualityCatalog>(
						qualityCatalog => qualityCatalog.Code.Contains(MixedFilterString),
						App.Resources.GetByKey("Entities.Default.Properties.Code.Label")),
				new FilterableField<QualityCatalog>(
						qualityCatalog => qualityCatalog.ExternalCode.Contains(MixedFilterString),
						App.Resources.GetByKey("Entities.Default.Properties.ExternalCode.Label")),
				new FilterableField<QualityCatalog>(
						qualityCatalog => qualityCatalog.Supplier.Name1.Contains(MixedFilterString),
						App.Resources.GetByKey("Entities.Product.Properties.Supplier.Label")),
				new FilterableField<QualityCatalog>(
						qualityCatalog => qualityCatalog.Customer.Name1.Contains(MixedFilterString),
						App.Resources.GetByKey("Entities.Default.Properties.Customer.Label")),
				new FilterableField<QualityCatalog>(
						qualityCatalog => qualityCatalog.ExpirationDate >= DateTime.Today,
						App.Resources.GetByKey("Entities.QualityCatalog.Properties.OnlyShowActives.Label"),
						true, true)
			};
		}

		/// <summary>
		/// Called when [current culture property changed event handler].
		/// </summary>
		/// <param name="target">The target.</param>
		/// <param name="args">The <see cref="PropertyChangedEventArgs" /> instance containing the event data.</param>
		protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
		{
		}

		#endregion BaseFilterViewModel Methods
	}
}
