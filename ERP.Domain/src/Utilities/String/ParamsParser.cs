/*
 * Turns a "key=value;" string into a dictionary; GetParameter reparses the whole string on each
 * call and looks up a single key.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace ERP.Domain.Utilities.String
{
  public static class ParamsParser
  {
    public static Dictionary<string, string> Parse(string parameters)
    {
      var parsedParameters = new Dictionary<string, string>();

      // Every pair must end with a semicolon, so "a=1;b=2" yields only a. Keys and values cannot
      // contain '=' or ';', may be empty, and keep their whitespace.
      var matches = Regex.Matches(parameters, @"([^=;]*)=([^=;]*);");
      foreach (Match m in matches)
      {
        var groups = m.Groups;

        if (groups.Count > 1)
        {
          var key = groups[1].Value;
          var val = string.Empty;

          if (groups.Count > 2)
            val = groups[2].Value;

          // A repeated key, as in "a=1;a=2;", makes Add throw ArgumentException.
          parsedParameters.Add(key, val);
        }
      }

      return parsedParameters;
    }

    public static bool GetParameter(string parameters, string key, out string val)
    {
      var parsedParameters = Parse(parameters);

      // Key lookup uses the default comparer, so it is case-sensitive.
      return parsedParameters.TryGetValue(key, out val);
    }
  }
}
