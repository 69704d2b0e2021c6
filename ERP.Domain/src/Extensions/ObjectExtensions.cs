/*
 * Serializes any object to JSON with Newtonsoft.Json and returns an empty string if serialization
 * fails.
 */
using System;

namespace ERP.Domain.Extensions
{
  /// <summary>
  /// Object extension class
  /// </summary>
  public static class ObjectExtensions
  {
    public static string ToJson(this object obj)
    {
      try
      {
        // Null properties are omitted and objects get $id/$ref markers, so shared or cyclic
        // references are written once instead of repeated.
        return Newtonsoft.Json.JsonConvert.SerializeObject(obj, new Newtonsoft.Json.JsonSerializerSettings()
        {
          ReferenceLoopHandling = Newtonsoft.Json.ReferenceLoopHandling.Ignore,
          PreserveReferencesHandling = Newtonsoft.Json.PreserveReferencesHandling.Objects,
          NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore,
          DateFormatHandling = Newtonsoft.Json.DateFormatHandling.IsoDateFormat
        });
      }
      catch (Exception)
      {

        // A successful call never returns an empty string, since even a null input serializes as
        // "null", so an empty string always means failure.
        return string.Empty;
      }
    }
  }
}
