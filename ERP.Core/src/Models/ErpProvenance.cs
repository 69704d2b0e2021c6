/*
 * Records which provider, backend version and schema fingerprint produced some data, and when it
 * was captured.
 */
namespace ERP.Core.Models;

public sealed record ErpProvenance
{
    public required string ProviderName { get; init; }
    public required string ProviderVersion { get; init; }
    public required string BackendVersion { get; init; }
    public required string SchemaFingerprint { get; init; }
    public required DateTimeOffset CapturedAt { get; init; }
}
