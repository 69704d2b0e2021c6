/*
 * Turns a flat list of sheets catalog models into a data source for export by grouping the items
 * per customer and keeping the footer text alongside them. The constructor does all the work: it
 * orders customers by name, builds one group per customer holding that customer's items sorted by
 * entity id, and stores the result in Models.
 */
namespace ERP.Core.ViewModels
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using ERP.Core.Models;
    using ERP.Database;

    public class SheetsCatalogExportModel
    {
        private ObservableCollection<SheetsCatalogsEditableListViewModel.GroupedSheetsCatalogModels> _models;

        private string _footerText;

        public ObservableCollection<SheetsCatalogsEditableListViewModel.GroupedSheetsCatalogModels> Models
        {
            // Created lazily, so the getter returns an empty collection instead of null, even
            // after null is assigned.
            get => _models ?? (_models = new ObservableCollection<SheetsCatalogsEditableListViewModel.GroupedSheetsCatalogModels>());
            set => _models = value;
        }

        public string FooterText
        {
            get => _footerText;
            set => _footerText = value;
        }

        private ErpDatabaseContainer DbContext { get; set; }

        public SheetsCatalogExportModel(List<SheetsCatalogModel> models, string footerText, ErpDatabaseContainer dbContext, bool isInternal)
        {
            DbContext = dbContext;
            FooterText = footerText;
            var groupedModels = new ObservableCollection<SheetsCatalogsEditableListViewModel.GroupedSheetsCatalogModels>();
            // GroupBy keeps keys in order of first appearance, so the groups follow the name
            // ordering: customers "B" (id 1) and "A" (id 2) give ids 2 then 1. Every item needs a
            // non-null Entity.Customer, or Name1 throws.
            foreach (int customerId in models.OrderBy(x => x.Entity.Customer.Name1).GroupBy(x => x.Entity.CustomerId).Select(x => x.Key).ToList())
            {
                // Each group refilters the full list by customer id and sorts it by Entity.Id, so
                // the items inside a group are in id order, not name order.
                groupedModels.Add(new SheetsCatalogsEditableListViewModel.GroupedSheetsCatalogModels(customerId, new ObservableCollection<SheetsCatalogModel>(models.Where(x => x.Entity.CustomerId == customerId).OrderBy(x => x.Entity.Id)), dbContext, isInternal));
            }

            Models = groupedModels;
        }
    }
}
