/*
 * Wraps one purchase-order row result for export and adds a supplier label made of the code, a
 * dash and the name.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels.ProductStocks;

public class GetPurchaseOrderRowsResultExportModel : BaseModel<GetPurchaseOrderRows_Result, IGenericTable<ITableField>>
{
    /// <summary>
    /// A null code or name becomes empty text in the label.
    /// </summary>
    public string SupplierFullName => Entity.SupplierCode + " - " + Entity.SupplierName;

    public GetPurchaseOrderRowsResultExportModel(GetPurchaseOrderRows_Result result) : base(result) { }
}
