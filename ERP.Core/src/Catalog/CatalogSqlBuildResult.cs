using ERP.Core.Data;

namespace ERP.Core.Catalog;

/// <summary>Katalog sorgusundan uretilen SQL metni, parametreleri, satir ust siniri ve sorgu kimligi.</summary>
public sealed record CatalogSqlBuildResult(string Sql, IReadOnlyList<ErpSqlParameter> Parameters, int? MaxRows, string QueryId);
