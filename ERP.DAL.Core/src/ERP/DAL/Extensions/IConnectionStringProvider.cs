/*
 * Declares two settable connection strings: a current one and an alternative one.
 */
namespace ERP.DAL.Extensions;
public interface IConnectionStringProvider
{
    string CurrentConnectionString { get; set; }
    string AlternativeConnectionString { get; set; }
}
