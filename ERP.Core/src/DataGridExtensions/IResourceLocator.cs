/*
 * Contract for looking up a resource by key for a target element.
 */
using System.Windows;

namespace DataGridExtensions
{
    public interface IResourceLocator
    {
        object FindResource(FrameworkElement target, object resourceKey);
    }
}
