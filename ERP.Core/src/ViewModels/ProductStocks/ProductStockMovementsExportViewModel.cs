/*
 * Defines the export columns for the product stock-movements list. Each column pairs a header text
 * looked up in App.Resources with a selector over the row model and a position index. Most
 * selectors read the raw result through Entity. The holder column and the three money columns read
 * the computed properties of GetProductStockMovementsResultExportModel instead. Both constructors
 * hand their rows to the base export view model and then call LoadUserDynaExportableFields.
 * ModelBuilder is the hook that turns one result row into its export model.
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
/// The first type argument is the row model that the column selectors receive. The second is the
/// raw result type that the paginator holds and that ModelBuilder wraps.
/// </summary>
public class ProductStockMovementsExportViewModel : DynaExportViewModel<GetProductStockMovementsResultExportModel, GetProductStockMovements_Result>
{
    /// <summary>
    /// Takes rows that are already wrapped in export models. The user field list is loaded in the
    /// body, which C# runs only after the base constructor has finished.
    /// </summary>
    public ProductStockMovementsExportViewModel(IEnumerable<GetProductStockMovementsResultExportModel> elements) : base(elements) => LoadUserDynaExportableFields();
    /// <summary>
    /// Takes a paginator over raw result rows instead of pre-wrapped models, and loads the user
    /// field list in the same way after base construction.
    /// </summary>
    public ProductStockMovementsExportViewModel(Paginator<GetProductStockMovements_Result> paginator) : base(paginator) => LoadUserDynaExportableFields();

    /// <summary>
    /// Wraps the given result in a new export model. The parameter defaults to null, and a call
    /// without arguments passes that null straight on to the model constructor.
    /// </summary>
    public override GetProductStockMovementsResultExportModel ModelBuilder(GetProductStockMovements_Result entity = null) => new(entity);

    /// <summary>
    /// Header texts are whatever GetByKey returns at the moment this method runs, so they are built
    /// afresh on each call.
    /// </summary>
    public override void LoadExportableFields()
    {
        // The base method runs first. Its ExportableFields value is then replaced by the list
        // below, not extended.
        base.LoadExportableFields();
        
        // Twenty-three columns are indexed 0 to 22, and each index equals the column's position in
        // the list. Quantities received, issued and on stock come first in the main unit with its
        // unit code (9 to 12), then in the alternative unit (13 to 16). Columns 17 to 19 take the
        // scaled properties of the export model rather than the raw entity values, so the export
        // shows the multiplied figures. The last three columns carry the linked order numbers.
        ExportableFields = new ObservableCollection<DynaExportableField<GetProductStockMovements_Result, GetProductStockMovementsResultExportModel>>
        {
            new DynaExportableField<GetProductStockMovements_Result, GetProductStockMovementsResultExportModel>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.IssueDate.Label"), x => x.Entity.IssueDate, 0),//Czas wystawienia
            new DynaExportableField<GetProductStockMovements_Result, GetProductStockMovementsResultExportModel>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentDate.Label"), x => x.Entity.DocumentDate, 1),//Data dokumentu
            new DynaExportableField<GetProductStockMovements_Result, GetProductStockMovementsResultExportModel>(App.Resources.GetByKey("Entities.Default.Properties.CreatedAt.Label"), x => x.Entity.CreatedAtLocalTime, 2),//Data utworzenia
            new DynaExportableField<GetProductStockMovements_Result, GetProductStockMovementsResultExportModel>(App.Resources.GetByKey("Login.Username.Label"), x => x.Entity.Username, 3),
            new DynaExportableField<GetProductStockMovements_Result, GetProductStockMovementsResultExportModel>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.TransportDate.Label"), x => x.Entity.TransportDateTime, 4),//Data_Wykonania/Transportu
            new DynaExportableField<GetProductStockMovements_Result, GetProductStockMovementsResultExportModel>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentNumber.Label"),  x => x.Entity.DocumentNumber, 5),//Numer dokumentu
            new DynaExportableField<GetProductStockMovements_Result, GetProductStockMovementsResultExportModel>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.TransactionType.Label"), x => x.Entity.TransactionTypeDescription, 6),//Typ transakcji
            new DynaExportableField<GetProductStockMovements_Result, GetProductStockMovementsResultExportModel>(App.Resources.GetByKey("Entities.ProductStock.Properties.Holder.Label"), x => x.HolderFullName, 7),//Kontrahent
            new DynaExportableField<GetProductStockMovements_Result, GetProductStockMovementsResultExportModel>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.Deposit.Label"), x => x.Entity.DepositDescription, 8),//Magazyn
            new DynaExportableField<GetProductStockMovements_Result, GetProductStockMovementsResultExportModel>(App.Resources.GetByKey("Entities.ProductStock.Properties.LoadedQuantity.Label"), x => x.Entity.LoadedQuantity, 9),//Ilości przyjęte
            new DynaExportableField<GetProductStockMovements_Result, GetProductStockMovementsResultExportModel>(App.Resources.GetByKey("Entities.ProductStock.Properties.UnloadedQuantity.Label"), x => x.Entity.UnloadedQuantity, 10),//Ilości wydane
            new DynaExportableField<GetProductStockMovements_Result, GetProductStockMovementsResultExportModel>(App.Resources.GetByKey("Entities.ProductStock.Properties.Stock.Label"), x => x.Entity.Stock, 11),//Stan
            new DynaExportableField<GetProductStockMovements_Result, GetProductStockMovementsResultExportModel>(App.Resources.GetByKey("Entities.Default.Properties.ShortMeasureUnit.Label"), x => x.Entity.MainMeasureUnitCode, 12),//J.m.
            new DynaExportableField<GetProductStockMovements_Result, GetProductStockMovementsResultExportModel>(App.Resources.GetByKey("Entities.ProductStock.Properties.LoadedQuantity2.Label"), x => x.Entity.LoadedAlternativeQuantity, 13),//Ilości przyjęte unit2
            new DynaExportableField<GetProductStockMovements_Result, GetProductStockMovementsResultExportModel>(App.Resources.GetByKey("Entities.ProductStock.Properties.UnloadedQuantity2.Label"), x => x.Entity.UnloadedAlternativeQuantity, 14),//Ilości wydane unit2
            new DynaExportableField<GetProductStockMovements_Result, GetProductStockMovementsResultExportModel>(App.Resources.GetByKey("Entities.ProductStock.Properties.Stock2.Label"), x => x.Entity.AlternativeStock, 15),//Stan unit2 
            new DynaExportableField<GetProductStockMovements_Result, GetProductStockMovementsResultExportModel>(App.Resources.GetByKey("Entities.ProductStock.Properties.ShortAlternativeMeasureUnit.Label"), x => x.Entity.AlternativeMeasureUnitCode, 16),//J.m. unit2
            new DynaExportableField<GetProductStockMovements_Result, GetProductStockMovementsResultExportModel>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.ShortMainValuePerUnit.Label"), x => x.ValuePerUnit, 17),//W.j.
            new DynaExportableField<GetProductStockMovements_Result, GetProductStockMovementsResultExportModel>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.ShortInvoiceValuePerUnit.Label"), x => x.InvoiceValuePerUnit, 18),//W.f.j.
            new DynaExportableField<GetProductStockMovements_Result, GetProductStockMovementsResultExportModel>(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.CostPerUnit.Label"), x => x.CostPerUnit, 19),//C.j.
            new DynaExportableField<GetProductStockMovements_Result, GetProductStockMovementsResultExportModel>(App.Resources.GetByKey("ComboBoxes.TransactionTypeReferences.Items.PurchaseOrder"), x => x.Entity.PurchaseOrderNumber, 20),
            new DynaExportableField<GetProductStockMovements_Result, GetProductStockMovementsResultExportModel>(App.Resources.GetByKey("Entities.SalesOrder.Properties.ProductionOrder.Label"), x => x.Entity.ProductionOrderNumber, 21),//Zlecenie produkcyjne
            new DynaExportableField<GetProductStockMovements_Result, GetProductStockMovementsResultExportModel>(App.Resources.GetByKey("Orders.OrderAdd.RightExpander.Header.Text"), x => x.Entity.DeliveryOrderNumber, 22),//Zlecenie realizacyjne
        };
    }
}
