/*
 * Three bank options, numbered 0 to 2 by declaration order.
 */
namespace ERP.Core;

public enum PlanoNominaExport
{
    CitiBank,
    Davivienda,
    BBVA,
}
