/*
 * Holds a schema script string as a constant, named for version 2.
 */
namespace ERP.DAL.Mobile.LogDatabase
{
    public sealed class UpdateScripts
    {
        public const string ScriptV2 = "EJEMPLO... ESTE SERÍA EL PRIMER SCRIPT PARA MODIFICAR LA BD, O SEA VERSION 2...";
    }
}
