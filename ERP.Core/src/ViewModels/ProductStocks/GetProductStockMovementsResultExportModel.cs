/*
 * Wraps one stock-movement result row for export and adds computed values: a combined holder
 * label, and three per-unit money figures multiplied by the integer setting that AppSettings holds
 * under the price-management key.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels.ProductStocks;

public class GetProductStockMovementsResultExportModel : BaseModel<GetProductStockMovements_Result, IGenericTable<ITableField>>
{
    /// <summary>
    /// String concatenation turns a null code or name into empty text, so a row with no code
    /// exports as " - Name".
    /// </summary>
    public string HolderFullName => Entity.HolderCode + " - " + Entity.HolderName;
    /// <summary>
    /// A null value counts as zero. The setting is fetched on every read, and a value of 2.50 with
    /// a setting of 100 exports as 250.00.
    /// </summary>
    public decimal ValuePerUnit => (Entity.ValuePerUnit ?? decimal.Zero) * AppSettings.GetValue<int>("ManufacturingInformations.PriceManagement");
    public decimal InvoiceValuePerUnit => (Entity.InvoiceValuePerUnit ?? decimal.Zero) * AppSettings.GetValue<int>("ManufacturingInformations.PriceManagement");
    public decimal CostPerUnit => (Entity.CostPerUnit ?? decimal.Zero) * AppSettings.GetValue<int>("ManufacturingInformations.PriceManagement");

    public GetProductStockMovementsResultExportModel(GetProductStockMovements_Result result) : base(result) { }
}
