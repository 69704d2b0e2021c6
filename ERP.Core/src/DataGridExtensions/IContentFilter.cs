/*
 * Contract for testing whether a cell value passes a content filter.
 */
namespace DataGridExtensions
{
    public interface IContentFilter
    {
        bool IsMatch(object value);
    }
}
