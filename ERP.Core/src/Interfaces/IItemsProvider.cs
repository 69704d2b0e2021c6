using System.Collections.Generic;

namespace ERP.Core.Interfaces
{
    /// <summary>
    /// Defines the <see cref="IItemsProvider{T}" />.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public interface IItemsProvider<T>
    {
        /// <summary>
        /// The FetchCount.
        /// </summary>
        /// <returns>The <see cref="int"/>.</returns>
        int FetchCount();

        /// <summary>
        /// The FetchRange.
        /// </summary>
        /// <param name="startIndex">The startIndex<see cref="int"/>.</param>
        /// <param name="count">The count<see cref="int"/>.</param>
        /// <returns>The <see cref="IList{T}"/>.</returns>
        IList<T> FetchRange(int startIndex, int count);
    }
}
