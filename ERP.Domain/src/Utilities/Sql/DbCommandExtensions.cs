/*
 * Helpers over any ADO.NET DbCommand: two lazy readers that turn each result row into a list of
 * strings or a name-to-value dictionary, plus placeholder helpers chosen by the provider's
 * connection type. The static table covers the SQL Server, Oracle and SAP HANA connection types.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using Oracle.ManagedDataAccess.Client;
using Sap.Data.Hana;

namespace ERP.Domain.Utilities.Sql
{
  public static class DbCommandExtensions
  {
    /// <summary>
    /// Item1 is a string.Format pattern that builds a placeholder; Item2 is an anchored regex whose
    /// group 1 captures the name. HANA placeholders are positional, so its captured "name" is the
    /// question mark itself.
    /// </summary>
    private static Dictionary<Type, Tuple<string, string>> _parameterFormats;

    static DbCommandExtensions()
    {
      _parameterFormats = new Dictionary<Type, Tuple<string, string>>()
      {
        {typeof(SqlConnection),new Tuple<string, string>("@{0}","^@([A-Za-z0-9_-]+)$") },
        {typeof(OracleConnection),new Tuple<string, string>(":{0}","^:([A-Za-z0-9_-]+)$")},
        {typeof(HanaConnection),new Tuple<string, string>("?","^(\\?)$")}
      };
    }

    /// <summary>
    /// The command executes when enumeration starts, and the command's connection must already be
    /// open.
    /// </summary>
    public static IEnumerable<List<string>> ReadAsList(this DbCommand dbCommand)
    {
      var results = dbCommand.ExecuteReader();

      while (results.Read())
      {
        var values = new List<string>();
        for (int i = 0; i < results.FieldCount; i++)
        {
          // A SQL NULL arrives as DBNull, whose ToString is an empty string, so NULLs and empty
          // text look the same here.
          string value = results.GetValue(i).ToString();
          values.Add(value);
        }
        yield return values;
      }
      results.Close();
    }

    public static IEnumerable<Dictionary<string, object>> ReadAsDictionary(this DbCommand dbCommand)
    {
      var results = dbCommand.ExecuteReader();

      while (results.Read())
      {
        var values = new Dictionary<string, object>();
        for (int i = 0; i < results.FieldCount; i++)
        {
          string key = results.GetName(i);
          object value = results.GetValue(i);
          // Add throws ArgumentException if two result columns share a name, for example two
          // unaliased id columns from a join.
          values.Add(key, value);
        }
        yield return values;
      }
      results.Close();
    }

    public static string GetParameterString(this DbCommand dbCommand, string paramName)
    {
      // The lookup matches the exact runtime connection type; any other type throws
      // KeyNotFoundException. Example: "id" gives "@id" for SQL Server and ":id" for Oracle, while
      // HANA gives "?" and the name is dropped.
      var type = dbCommand.Connection.GetType();
      var format = _parameterFormats[type].Item1;
      return string.Format(format, paramName);
    }

    public static bool IsValidParameterString(string targetString, out string paramName)
    {
      foreach (var _parameterFormat in _parameterFormats.Values)
      {
        var match = Regex.Match(targetString, _parameterFormat.Item2);

        if (match.Success)
        {
          paramName = match.Groups[1].Value;
          return true;
        }
      }

      paramName = null;
      return false;
    }
  }
}
