/*
 * Defines the export columns for the purchase-order rows list, using the same pattern as the
 * stock-movements export: a header text from App.Resources, a selector over the row model and a
 * position index. The constructors pass either wrapped rows or a paginator of raw results to the
 * base class and then load the user field list. This class has no ModelBuilder override, so
 * wrapping paged results into models is left to the base class. It has no money columns and
 * applies no scaling by the price setting.
 */
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.Paginator;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels.ProductStocks;

/// <summary>
/// Rows are GetPurchaseOrderRowsResultExportModel wrappers, and the paginator form holds
/// GetPurchaseOrderRows_Result values.
/// </summary>
public class PurchaseOrderRowsExportViewModel : DynaExportViewModel<GetPurchaseOrderRowsResultExportModel, GetPurchaseOrderRows_Result>
{
    /// <summary>
    /// Takes rows that are already wrapped. The user field list is loaded only after the base
    /// constructor has run.
    /// </summary>
    public PurchaseOrderRowsExportViewModel(IEnumerable<GetPurchaseOrderRowsResultExportModel> elements) : base(elements) => LoadUserDynaExportableFields();
    /// <summary>
    /// Takes a paginator over raw results and loads the user field list in the same way.
    /// </summary>
    public PurchaseOrderRowsExportViewModel(Paginator<GetPurchaseOrderRows_Result> paginator) : base(paginator) => LoadUserDynaExportableFields();

    /// <summary>
    /// The column catalogue is rebuilt on each call, and every header is looked up again through
    /// GetByKey.
    /// </summary>
    public override void LoadExportableFields()
    {
        // The base list is set first and then overwritten by the assignment below.
        base.LoadExportableFields();
        
        // Seventeen columns are indexed 0 to 16 in list order. The supplier column alone reads a
        // computed model property, and every other column reads the entity directly. Quantities
        // come as ordered, delivered and remaining, first in the main unit with its unit code (7
        // to 10), then in the alternative unit with its code (11 to 14). IsClosed exports the
        // entity's flag as it is. The final column gives the linked production order's document
        // number.
        ExportableFields = new ObservableCollection<DynaExportableField<GetPurchaseOrderRows_Result, GetPurchaseOrderRowsResultExportModel>>
        {
            new DynaExportableField<GetPurchaseOrderRows_Result, GetPurchaseOrderRowsResultExportModel>(App.Resources.GetByKey("ComboBoxes.TransactionTypeReferences.Items.PurchaseOrder"), x => x.Entity.PurchaseOrderNumber, 0),
            new DynaExportableField<GetPurchaseOrderRows_Result, GetPurchaseOrderRowsResultExportModel>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentDate.Label"), x => x.Entity.DocumentDate, 1),//Data dokumentu
            new DynaExportableField<GetPurchaseOrderRows_Result, GetPurchaseOrderRowsResultExportModel>(App.Resources.GetByKey("Entities.Default.Properties.CreatedAt.Label"), x => x.Entity.CreatedAtLocalTime, 2),//Data utworzenia
            new DynaExportableField<GetPurchaseOrderRows_Result, GetPurchaseOrderRowsResultExportModel>(App.Resources.GetByKey("Login.Username.Label"), x => x.Entity.Username, 3),
            new DynaExportableField<GetPurchaseOrderRows_Result, GetPurchaseOrderRowsResultExportModel>(App.Resources.GetByKey("Entities.ProductStock.Properties.ExpectedDeliveryDate.Label"), x => x.Entity.DeliveryDate, 4),//Dostawa
            new DynaExportableField<GetPurchaseOrderRows_Result, GetPurchaseOrderRowsResultExportModel>(App.Resources.GetByKey("Entities.ProductStock.Properties.Holder.Label"), x => x.SupplierFullName, 5),//Kontrahent
            new DynaExportableField<GetPurchaseOrderRows_Result, GetPurchaseOrderRowsResultExportModel>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.Deposit.Label"), x => x.Entity.DepositDescription, 6),//Magazyn
            new DynaExportableField<GetPurchaseOrderRows_Result, GetPurchaseOrderRowsResultExportModel>(App.Resources.GetByKey("Entities.ProductStock.Properties.OrderedQuantity.Label"), x => x.Entity.MainQuantity, 7),//Ilość zamówiona
            new DynaExportableField<GetPurchaseOrderRows_Result, GetPurchaseOrderRowsResultExportModel>(App.Resources.GetByKey("Entities.ProductStock.Properties.ArrivedQuantity.Label"), x => x.Entity.Delivered, 8),//Ilość dostarczona
            new DynaExportableField<GetPurchaseOrderRows_Result, GetPurchaseOrderRowsResultExportModel>(App.Resources.GetByKey("Entities.ProductStock.Properties.Remains.Label"), x => x.Entity.Unevaded, 9),//Ilość pozostała
            new DynaExportableField<GetPurchaseOrderRows_Result, GetPurchaseOrderRowsResultExportModel>(App.Resources.GetByKey("Entities.Default.Properties.ShortMeasureUnit.Label"), x => x.Entity.MainMeasureUnitCode, 10),//J.m.
            new DynaExportableField<GetPurchaseOrderRows_Result, GetPurchaseOrderRowsResultExportModel>(App.Resources.GetByKey("Entities.ProductStock.Properties.OrderedQuantity2.Label"), x => x.Entity.AlternativeQuantity, 11),//Ilość zamówiona2
            new DynaExportableField<GetPurchaseOrderRows_Result, GetPurchaseOrderRowsResultExportModel>(App.Resources.GetByKey("Entities.ProductStock.Properties.ArrivedQuantity2.Label"), x => x.Entity.AlternativeDelivered, 12),//Ilość dostarczona2
            new DynaExportableField<GetPurchaseOrderRows_Result, GetPurchaseOrderRowsResultExportModel>(App.Resources.GetByKey("Entities.ProductStock.Properties.Remains2.Label"), x => x.Entity.AlternativeUnevaded, 13),//Ilość pozostała2
            new DynaExportableField<GetPurchaseOrderRows_Result, GetPurchaseOrderRowsResultExportModel>(App.Resources.GetByKey("Entities.Default.Properties.ShortMeasureUnit2.Label"), x => x.Entity.AlternativeMeasureUnitCode, 14),//J.m.2
            new DynaExportableField<GetPurchaseOrderRows_Result, GetPurchaseOrderRowsResultExportModel>(App.Resources.GetByKey("Entities.Default.Properties.IsClosed.Label"), x => x.Entity.IsClosed, 15),//Zamknięte
            new DynaExportableField<GetPurchaseOrderRows_Result, GetPurchaseOrderRowsResultExportModel>(App.Resources.GetByKey("Entities.SalesOrder.Properties.ProductionOrder.Label"), x => x.Entity.ProductionOrderDocumentNumber, 16),//Nr zlec prod
        };
    }
}
