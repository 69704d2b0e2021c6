using System.Reflection;
using ERP.Database;
using ERP.Domain.Components;

namespace DynaConnect.Tests;

/// <summary>
/// The ERP reads its settings once from the database into AppSettings' cache; the tests put the
/// rows there instead, as the database would give them.
/// </summary>
internal static class Settings
{
    private static readonly FieldInfo Cache = typeof(AppSettings).GetField("_settings", BindingFlags.NonPublic | BindingFlags.Static);

    internal static void Use(Dictionary<string, string> values) =>
        Cache.SetValue(null, values.ToDictionary(
            x => "Root." + x.Key,
            x => new GetSettingsResult { Path = "Root." + x.Key, Key = "Root." + x.Key, Value = x.Value }));
}
