/*
 * Content filter that matches against a set of chosen items, a text or a regular expression.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace DataGridExtensions
{
    public interface IMultipleChoiceContentFilter : IContentFilter
    {
        ICollection<string> Items { get; }

        string Text { get; }

        Regex Regex { get; }
    }
}
