/*
 * Sorts purchase catalog entries by supplier name and splits them into groups that share supplier,
 * effective date and expiration date, wrapping each group with the database context and the
 * internal flag.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class PurchaseCatalogExportModel
    {
        private ObservableCollection<GroupedPurchaseCatalogModels> _models;
        private string _footerText;
        /// <summary>
        /// Reading never yields null: if nothing was set, or null was assigned, the getter creates
        /// an empty collection and keeps it.
        /// </summary>
        public ObservableCollection<GroupedPurchaseCatalogModels> Models { get{if (_models == null) { _models = new ObservableCollection<GroupedPurchaseCatalogModels>();} return _models;} set => _models = value; }
        public string FooterText { get => _footerText; set => _footerText = value; }
        private ErpDatabaseContainer DbContext { get; set; }

        public PurchaseCatalogExportModel(List<PurchaseCatalogModel> models, string footerText, ErpDatabaseContainer dbContext, bool isInternal)
        {
            DbContext = dbContext;
            FooterText = footerText;
            ObservableCollection<GroupedPurchaseCatalogModels> mmodels = new ObservableCollection<GroupedPurchaseCatalogModels>();
            // GroupBy keeps first-appearance order, so groups follow supplier name; one supplier
            // with two date ranges yields two separate groups.
            foreach (var group in models.OrderBy(x => x.Entity.Supplier.Name1).GroupBy(x => new { x.Entity.SupplierId, x.Entity.EffectiveDate, x.Entity.ExpirationDate }).ToList())
            {
                mmodels.Add(new GroupedPurchaseCatalogModels(group.Key.SupplierId, new ObservableCollection<PurchaseCatalogModel>(group.ToList()), dbContext, isInternal));
            }
            Models = mmodels;
        }
    }
}
