/*
 * Turns a DataTable into one JSON string for a grid client. Column definitions carry grouping
 * metadata and a caption that falls back to the column name. Rows become name-to-value maps. The
 * current culture's date pattern, separators and a configured price setting are added so the
 * client formats values the way the server does.
 */
using System;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using ERP.Domain.Components;

namespace ERP.Domain.Extensions
{
  public static class DataTableExtensions
  {
    /// <summary>
    /// JsonSerializerOptions for JSON serialization
    /// </summary>
    private static readonly JsonSerializerOptions Options =
      new()
      {
        WriteIndented = false,
        // Write JSON without additional characters, like spaces and new lines
        Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping // Use UnsafeRelaxedJsonEscaping to avoid escaping non-ASCII chars
                                                              // Do note that this will escape reserved JSON chars
      };

    /// <summary>
    /// Throws ArgumentNullException for a null table; an empty table yields empty Columns and Data
    /// arrays.
    /// </summary>
    public static string ToAdvancedGridPayload(
      this DataTable data)
    {
      if (data == null)
        throw new ArgumentNullException(nameof(data));

      // Read once here, so every formatting value in the payload comes from the same culture, the
      // current thread's culture at call time.
      var culture = CultureInfo.CurrentCulture;


      // ColumnDefinition extraction
      var columns = data
      .Columns.Cast<DataColumn>()
      .Select(c => new
      {
        ColumnName = c.ColumnName,
        Caption = string.IsNullOrWhiteSpace(c.Caption) ? c.ColumnName : c.Caption,
        GroupIndex = c.GetMetadata("GroupIndex", 0),
        GroupOp = c.GetMetadata<string>("GroupOp"),
        OriginalName =c.GetMetadata<string>("OriginalName"),
        GroupOpParam1ColumnName= c.GetMetadata<string>("GroupOpParam1ColumnName"),
        GroupOpParam2ColumnName= c.GetMetadata<string>("GroupOpParam2ColumnName"),
      })
      .ToList();


      // Rows (as list of dictionaries)
      var rows = data.Rows.Cast<DataRow>()
        .Select(r => data.Columns.Cast<DataColumn>()
          .ToDictionary(
            c => c.ColumnName,
            c => r[c] == DBNull.Value ? (object)null! : r[c]
          ))
        .ToList();

      // Combined result
      var output = new
      {
        PriceML = AppSettings.GetValue<int>("ManufacturingInformations.PriceManagement"),
        DateFormat = culture.DateTimeFormat.ShortDatePattern,
        T1000_Separator = culture.NumberFormat.NumberGroupSeparator,
        Decimal_Separator = culture.NumberFormat.NumberDecimalSeparator,
        Columns = columns,
        Data = rows
      };

      // Property names keep their declared casing, for example "T1000_Separator" and "PriceML".
      // Each row serializes as an object keyed by column name, with DBNull already mapped to null,
      // so a row with Qty 5 and an empty Note becomes {"Qty":5,"Note":null}.
      return JsonSerializer.Serialize(output);
    }


  }

}
