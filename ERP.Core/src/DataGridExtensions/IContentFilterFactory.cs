/*
 * Contract for building a content filter from a given filter content.
 */
namespace DataGridExtensions
{
    public interface IContentFilterFactory
    {
        IContentFilter Create(object content);
    }
}
