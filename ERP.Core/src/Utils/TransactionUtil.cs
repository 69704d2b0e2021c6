using System.Transactions;

namespace ERP.Core.Utils
{
    /// <summary>
    /// Clase con objetivo de centralizar la definición de objetos relavantes de la base de datos que soliciten ser bloqueados en procesos que lo requieran.
    /// </summary>
    public class TransactionUtil
    {
        /// <summary>
        /// Metodo para obtener el scope a utilizar en los cierres de periodo
        /// </summary>
        public static TransactionScope CrearTransactionScope(System.Transactions.IsolationLevel IsolationLev = System.Transactions.IsolationLevel.ReadCommitted)
        {
            // Crear TransactionOptions con configuración específica
            var transactionOptions = new TransactionOptions
            {
                IsolationLevel = IsolationLev
            };
            // Required joins an ambient transaction when one exists, so the isolation level here
            // applies only when this scope starts a new one.
            return new TransactionScope(TransactionScopeOption.Required, transactionOptions);
        }
    }

}
