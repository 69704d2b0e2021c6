using ERP.Database;
using ERP.Domain.Components;

namespace DynaConnect.Tests;

/// <summary>
/// The ERP loads its settings once from the database's GetSettings rows; the tests load such rows
/// the same way: the path under "Root.", the key its last part, and the value.
/// </summary>
internal static class Settings
{
    internal static void Use(Dictionary<string, string> values) =>
        AppSettings.Load(values.Select(x => new GetSettingsResult
        {
            Path = "Root." + x.Key,
            Key = x.Key.Substring(x.Key.LastIndexOfAny(new[] { '.', ':' }) + 1),
            Value = x.Value,
        }));
}
