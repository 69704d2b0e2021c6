/*
 * Describes which tray assembly cost values can be exported and how each is read. The constructor
 * passes the list's paginator to the base and then loads the user's export field choices.
 * LoadExportableFields lists six fields, numbered 0 to 5: supplier name, customer name, product
 * and tool family code-descriptions, assembly cost and transport cost. The first two read names
 * through the entity's navigation properties; the others read the model or the entity directly.
 */
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using System.Collections.ObjectModel;

namespace ERP.Core.ViewModels.TrayAssemblyCosts
{
    public class TrayAssemblyCostsExportViewModel : DynaExportViewModel<TrayAssemblyCostModel, TrayAssemblyCost>
    {
        public TrayAssemblyCostsExportViewModel(Paginator<TrayAssemblyCost> paginator) : base(paginator)
        {
            LoadUserDynaExportableFields();
        }

        public override TrayAssemblyCostModel ModelBuilder(TrayAssemblyCost entity = null)
        {
            return new TrayAssemblyCostModel(entity);
        }

        public override void LoadExportableFields()
        {
            base.LoadExportableFields();
            // The collection is replaced, not appended to, so anything the base call placed in
            // ExportableFields is dropped; the indices follow the same column order as the
            // sortable fields of the editable list.
            ExportableFields = new ObservableCollection<DynaExportableField<TrayAssemblyCost, TrayAssemblyCostModel>>()
            {
                new DynaExportableField<TrayAssemblyCost, TrayAssemblyCostModel>(Resources.Entities_Product_Properties_Supplier_Label, x => x.Entity.Supplier.Name1, 0),
                new DynaExportableField<TrayAssemblyCost, TrayAssemblyCostModel>(Resources.Entities_Default_Properties_Customer_Label, x => x.Entity.Customer.Name1, 1),
                new DynaExportableField<TrayAssemblyCost, TrayAssemblyCostModel>(Resources.Entities_Product_Properties_Product_Label, x => x.ProductCodeDescription, 2),
                new DynaExportableField<TrayAssemblyCost, TrayAssemblyCostModel>(Resources.Entities_ToolFamilies_Properties_ToolFamily_Label, x => x.ToolFamilyCodeDescription, 3),
                new DynaExportableField<TrayAssemblyCost, TrayAssemblyCostModel>(Resources.TrayAssemblyCosts_TrayAssemblyCost_AssemblyCost_Label, x => x.Entity.AssemblyCost, 4),
                new DynaExportableField<TrayAssemblyCost, TrayAssemblyCostModel>(Resources.Entities_SheetsCatalogRow_Properties_TransportCost_Label, x => x.Entity.TransportCost, 5),
            };
        }
    }
}
