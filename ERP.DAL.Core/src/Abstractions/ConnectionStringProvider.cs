/*
 * Holds two settable connection strings, current and alternative, exposed through
 * IConnectionStringProvider.
 */
using ERP.DAL.Extensions;

namespace ERP.DAL.Core.Abstractions;

public class ConnectionStringProvider: IConnectionStringProvider
{
    public string CurrentConnectionString { get; set; }
    public string AlternativeConnectionString { get; set; }
}
