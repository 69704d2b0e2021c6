namespace ERP.Database.Views
{
    /// <summary>
    /// Classe opzionale da cui ereditare le view items per facilitare i binding e le ricerche generiche.
    /// </summary>
    public abstract class BaseViewItem
    {
        /// <summary>
        /// Identificativo univoco della riga.
        /// </summary>
        public abstract int Id { get; set; }
    }
}
