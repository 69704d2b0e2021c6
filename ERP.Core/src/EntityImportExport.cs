namespace ERP.Core
{
    /// <summary>
    /// Enumeracion que representa las entidades que pueden ser importadas o exportadas
    /// </summary>
    public enum EntityImportExport
    {
        /// <summary>
        /// Values run from 0 in declaration order; inserting a member shifts any value that has
        /// been stored.
        /// </summary>
        Article,
        Price,
        ThirdParty,
        Employee,
        PayrollTransactions
    }
}
