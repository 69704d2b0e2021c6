/*
 * Wraps one reservation row result for export and adds no properties beyond those the base model
 * exposes.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels.ProductStocks;

public class GetReservationRowsResultExportModel : BaseModel<GetReservationRows_Result, IGenericTable<ITableField>>
{
    public GetReservationRowsResultExportModel(GetReservationRows_Result result) : base(result) { }
}
