/*
 * Extension helpers for strings: named placeholder substitution, truncation and its remainder,
 * delimiter-based extraction, file-name sanitising, newline stripping and Left/Right slicing.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace ERP.Domain.Utilities.String
{
  public static class StringExtensions
  {
    /// <summary>
    /// The text holds something other than white space.
    /// </summary>
    public static bool HasValue(this string value) => !string.IsNullOrWhiteSpace(value);

    /// <summary>
    /// Variables are substituted one after another, so a value that itself contains a later
    /// placeholder gets replaced too. Example: "{a}-{b}" with a="{b}" and b="x" gives "x-x". A null
    /// Value throws on ToString.
    /// </summary>
    public static string Format(this string format, List<KeyValuePair<string, object>> variables)
    {
      foreach (var variable in variables)
        format = Format(format, variable.Key, variable.Value.ToString());

      return format;
    }

    /// <summary>
    /// This is a literal text replace of "{key}", not string.Format, so other braces are left
    /// untouched.
    /// </summary>
    public static string Format(this string format, string key, string value)
    {
      return format.Replace("{" + key + "}", value);
    }

    /// <summary>
    /// <para>Truncates the supplied string, if the length exceeds the set value provided.</para>
    /// <para>If not, the original value is returned.</para>
    /// </summary>
    /// <param name="value">The string to be truncated.</param>
    /// <param name="maxLength">The desired length.</param>
    /// <returns></returns>
    public static string Truncate(this string value, int maxLength)
    {
      // Null and empty inputs come back unchanged. A negative maxLength with a non-empty value
      // makes Substring throw.
      if (string.IsNullOrEmpty(value)) return value;
      if (value.Length > maxLength)
        return value.Substring(0, maxLength);

      return value;
    }

    /// <summary>
    /// Returns what Truncate would cut off: "abcdef" with 4 gives "ef", while Truncate gives
    /// "abcd". A negative maxLength or a value that already fits yields an empty string.
    /// </summary>
    public static string GetTruncatedPart(this string value, int maxLength)
    {
      if (string.IsNullOrEmpty(value)) return value;

      if (maxLength < 0 || value.Length <= maxLength)
        return string.Empty;

      if (value.Length > maxLength)
        return value.Substring(maxLength);

      return value;
    }

    /// <summary>
    /// Finds the first start marker, then the first end marker after it, collects the text between
    /// them, and continues after that end marker. Example: "x[a]y[b" with "[" and "]" gives ["a"];
    /// nesting is not tracked, so "[[a]]" gives ["[a"].
    /// </summary>
    public static List<string> ExtractFromBody(this string body, string start, string end)
    {
      List<string> extractions = new List<string>();
      int i = 0, j = 0;
      bool ended = false;
      while (!ended)
      {
        i = body.IndexOf(start);
        if (i != -1 && body.Substring(i).IndexOf(end) != -1)
        {
          j = i + body.Substring(i).IndexOf(end);
          extractions.Add(body.Substring(i + start.Length, (j - i) - start.Length));
          body = body.Substring(j + end.Length);
        }
        else
          ended = true;
      }
      return extractions;
    }

    /// <summary>
    /// Spaces are removed first, then each run of invalid characters, or invalid characters
    /// followed by trailing dots, becomes one "_". Example: "my file?.txt" gives "myfile_.txt", and
    /// "name.." gives "name_". The invalid set comes from the current platform.
    /// </summary>
    public static string MakeValidFileName(this string name)
    {
      name = name.Replace(" ", string.Empty);
      string invalidChars = Regex.Escape(new string(Path.GetInvalidFileNameChars()));
      string invalidRegStr = string.Format(@"([{0}]*\.+$)|([{0}]+)", invalidChars);
      return Regex.Replace(name, invalidRegStr, "_");
    }

    public static string Strip(this string text)
    {
      // The buffer is sized to the input because the output can only shrink; pos counts the
      // characters kept. Line breaks are removed with nothing put in their place, so "a\r\nb"
      // becomes "ab".
      char[] input = new char[text.Length];
      int pos = 0;
      for (int i = 0; i < text.Length; ++i)
      {
        char ch = text[i];
        switch (ch)
        {
          case '\n':
            continue;
          case '\r':
            continue;
          default:
            input[pos++] = ch;
            break;
        }
      }
      return new string(input, 0, pos);
    }

    public static string Left(this string value, int length)
    {
      // The length is checked before null, so a negative length throws even when value is null.
      // Example: Left("abc", 5) returns "abc".
      if (length < 0)
      {
        throw new System.ArgumentOutOfRangeException("length", "Length must be non-negative.");
      }

      if (value == null)
      {
        return null;
      }

      if (length == 0)
      {
        return string.Empty;
      }

      if (value.Length > length)
      {
        return value.Substring(0, length);
      }
      return value;
    }

    /// <summary>
    /// Same rules as Left, taking characters from the end: Right("abcdef", 2) returns "ef".
    /// </summary>
    public static string Right(this string value, int length)
    {
      if (length < 0)
      {
        throw new System.ArgumentOutOfRangeException("length", "Length must be non-negative.");
      }

      if (value == null)
      {
        return null;
      }

      if (length == 0)
      {
        return string.Empty;
      }

      if (value.Length > length)
      {
        return value.Substring(value.Length - length);
      }
      return value;
    }
  }
}
