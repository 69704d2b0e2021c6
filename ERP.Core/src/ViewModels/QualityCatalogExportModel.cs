/*
 * Builds the data for a quality catalog export from a flat list of catalog models. The constructor
 * splits the list into supplier entries and customer entries. It groups each set by party plus
 * effective and expiration dates, and wraps every group in a GroupedQualityCatalogModels, passing
 * the database context and internal flag through. Supplier groups are added before customer
 * groups, so the export lists all suppliers first.
 */
using System.Linq;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Collections.ObjectModel;
using ERP.Database;
using Infralution.Localization.Wpf;
using ERP.Core.Interfaces.ViewModels;
using ERP.Core.Models;

namespace ERP.Core.ViewModels
{
	public class QualityCatalogExportModel
	{
		private ObservableCollection<GroupedQualityCatalogModels> _models;
		public ObservableCollection<GroupedQualityCatalogModels> Models
		{
			get
			{
				// Lazily creates an empty collection, so the getter never returns null, even after
				// null was assigned.
				if (_models == null) _models = new ObservableCollection<GroupedQualityCatalogModels>();
				return _models;
			}
			set => _models = value;
		}
		
		private string _footerText;
		public string FooterText
		{
			get => _footerText;
			set => _footerText = value;
		}

		private ErpDatabaseContainer DbContext { get; set; }

		public QualityCatalogExportModel(List<QualityCatalogModel> models, string footerText, ErpDatabaseContainer dbContext, bool isInternal)
		{
			DbContext = dbContext;
			FooterText = footerText;

			var res = new ObservableCollection<GroupedQualityCatalogModels>();

			// GroupBy keeps the order of each group's first item, so supplier groups come out
			// sorted by supplier name. One supplier with two date ranges yields two groups.
			var groupedBySuppliers = models
				.Where(x => x.SupplierId != null)
				.OrderBy(x => x.Entity.Supplier.Name1)
				.GroupBy(x => new { x.Entity.SupplierId, x.Entity.EffectiveDate, x.Entity.ExpirationDate })
				.ToList();
			foreach (var g in groupedBySuppliers)
			{
				res.Add(new GroupedQualityCatalogModels(true, g.Key.SupplierId.Value, new ObservableCollection<QualityCatalogModel>(g.ToList()), dbContext, isInternal));
			}

			var groupedByCustomers = models
				.Where(x => x.CustomerId != null)
				.OrderBy(x => x.Entity.Customer.Name1)
				.GroupBy(x => new { x.Entity.CustomerId, x.Entity.EffectiveDate, x.Entity.ExpirationDate })
				.ToList();
			foreach (var g in groupedByCustomers)
			{
				res.Add(new GroupedQualityCatalogModels(false, g.Key.CustomerId.Value, new ObservableCollection<QualityCatalogModel>(g.ToList()), dbContext, isInternal));
			}

			Models = res;
		}
	}
}
