// Stand-in for Z.BulkOperations.BulkOperation (Z.EntityFramework.Extensions), which NuGet does not serve here: the options of one bulk save.
namespace Z.BulkOperations
{
    /// <summary>
    /// Options the caller sets for one bulk save. <see cref="BatchTimeout"/> becomes the command
    /// timeout of the save; <see cref="BatchSize"/> and <see cref="SqlBulkCopyOptions"/> are kept
    /// for the caller, since the save goes through the provider's own batching, not a bulk copy.
    /// </summary>
    public class BulkOperation
    {
        /// <summary>Seconds a batch may run; 0 keeps the context's command timeout.</summary>
        public int BatchTimeout { get; set; }

        /// <summary>Rows per batch; 0 leaves it to the provider.</summary>
        public int BatchSize { get; set; }

        /// <summary>SqlBulkCopyOptions flags as an int; 0 is the default.</summary>
        public int SqlBulkCopyOptions { get; set; }
    }
}
