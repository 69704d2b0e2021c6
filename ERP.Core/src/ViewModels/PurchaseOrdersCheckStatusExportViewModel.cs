/*
 * Defines the export columns for purchase order check status rows. The constructor sets PageLimit
 * to 0 and then calls LoadUserBaseViewExportableFields. LoadExportableFields lets the base class
 * run first and then replaces ExportableFields with ten fixed columns. Each column pairs a
 * localized header with a selector on the item and a position from 0 to 9.
 */
using System.Collections.ObjectModel;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.UtilityDynaReport.PurchaseOrdersCheckStatus;

namespace ERP.Core.ViewModels
{
    public class PurchaseOrdersCheckStatusExportViewModel : BaseViewExportViewModel<PurchaseOrdersCheckStatusItem>
    {
        public PurchaseOrdersCheckStatusExportViewModel(ObservableCollection<PurchaseOrdersCheckStatusItem> itemsCollection) :
            base(itemsCollection)
        {
            // PageLimit is set before the exportable fields are loaded, so it is already in place
            // when LoadUserBaseViewExportableFields runs.
            PageLimit = 0;

            LoadUserBaseViewExportableFields();
        }

        #region Population methods

        public override void LoadExportableFields()
        {
            // The base implementation runs first, and whatever it puts in ExportableFields is then
            // overwritten below.
            base.LoadExportableFields();

            // The third argument is each column's position, so the export runs in this order:
            // purchase order, date, supplier, code, three descriptions, ordered quantity, arrived
            // quantity and closing percentage.
            var storedFields = new ObservableCollection<BaseViewExportableField<PurchaseOrdersCheckStatusItem>>
            {
                new BaseViewExportableField<PurchaseOrdersCheckStatusItem>(Properties.Resources.EntityTypes_PurchaseOrder_Label, x => x.PurchaseOrderFullName, 0),
                new BaseViewExportableField<PurchaseOrdersCheckStatusItem>(Properties.Resources.Entities_Default_Properties_Date_Label, x => x.DocumentDateString, 1),
                new BaseViewExportableField<PurchaseOrdersCheckStatusItem>(Properties.Resources.Entities_Product_Properties_Supplier_Label, x => x.SupplierFullName, 2),
                new BaseViewExportableField<PurchaseOrdersCheckStatusItem>(Properties.Resources.Entities_Product_Properties_Code_Label, x => x.ProductCode, 3),
                new BaseViewExportableField<PurchaseOrdersCheckStatusItem>(Properties.Resources.Entities_Product_Properties_Description_Label, x => x.ProductDesc1, 4),
                new BaseViewExportableField<PurchaseOrdersCheckStatusItem>(Properties.Resources.Entities_Product_Properties_Description2_Label, x => x.ProductDesc2, 5),
                new BaseViewExportableField<PurchaseOrdersCheckStatusItem>(Properties.Resources.Entities_Product_Properties_Description3_Label, x => x.ProductDesc3, 6),
                new BaseViewExportableField<PurchaseOrdersCheckStatusItem>(Properties.Resources.Entities_ProductionOrderRow_Properties_OrderedQuantity_Label, x => x.MainQuantity, 7),
                new BaseViewExportableField<PurchaseOrdersCheckStatusItem>(Properties.Resources.Entities_ProductStock_Properties_ArrivedQuantity_Label, x => x.InbounQuantityString, 8),
                new BaseViewExportableField<PurchaseOrdersCheckStatusItem>(Properties.Resources.PurchaseOrdersCheckStatus_ClosingPerc_Label, x => x.ClosingPercString, 9),
            };


            ExportableFields = storedFields;
        }

        #endregion
    }
}
