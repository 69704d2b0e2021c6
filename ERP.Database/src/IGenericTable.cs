using System.Collections.Generic;

namespace ERP.Database
{
    /// <summary>
    /// A table described in a table catalogue, with its fields of type F.
    /// </summary>
    public interface IGenericTable<out F> where F : ITableField
    {
        int Id { get; set; }
        string Name { get; set; }

        /// <summary>
        /// The name of the entity type the table holds (notes and attachments name it).
        /// </summary>
        string EntityName { get; set; }

        IEnumerable<F> TableFields { get; }
    }
}
