namespace ERP.Domain.Extensions
{
  public static class SubstringExtensions
  {
    /// <summary>
    /// The text before the first separator ("A_B_C" gives "A"); the whole text when it holds no
    /// separator.
    /// </summary>
    public static string SubstringBefore(this string value, char separator)
    {
      int index = value.IndexOf(separator);
      return index < 0 ? value : value.Substring(0, index);
    }

    /// <summary>
    /// The text before the last separator ("A;B;" gives "A;B"); the whole text when it holds no
    /// separator.
    /// </summary>
    public static string SubstringBeforeLast(this string value, char separator)
    {
      int index = value.LastIndexOf(separator);
      return index < 0 ? value : value.Substring(0, index);
    }
  }
}
