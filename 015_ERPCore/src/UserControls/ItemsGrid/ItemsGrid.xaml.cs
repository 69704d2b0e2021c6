using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ItemsGrid
{
    /// <summary>
    /// Defines the <see cref="IItemDataWithSequence" />.
    /// </summary>
    public interface IItemDataWithSequence
    {
        /// <summary>
        /// Gets or sets the Sequence.
        /// </summary>
        int Sequence { get; set; }
    }

    /// <summary>
    /// Defines the <see cref="WdgDragOperationType" />.
    /// </summary>
    public enum WdgDragOperationType
    {
        /// <summary>
        /// Defines the Add.
        /// </summary>
        Add,

        /// <summary>
        /// Defines the Move.
        /// </summary>
        Move,

        /// <summary>
        /// Defines the ResizeWidth.
        /// </summary>
        ResizeWidth,

        /// <summary>
        /// Defines the ResizeHeight.
        /// </summary>
        ResizeHeight,

        /// <summary>
        /// Defines the ResizeBoth.
        /// </summary>
        ResizeBoth,

        /// <summary>
        /// Defines the Remove.
        /// </summary>
        Remove
    }        
}
