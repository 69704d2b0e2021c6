/*
 * Creates database connections and reports the name of the provider behind them.
 */
using System.Data.Common;

namespace ERP.Core.Data;

public interface IDbConnectionFactory
{
    DbConnection Create();
    string ProviderName { get; }
}
