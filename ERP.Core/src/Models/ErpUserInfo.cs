/*
 * Identifies a user by a required user name, with optional display name and email.
 */
namespace ERP.Core.Models;

public sealed record ErpUserInfo
{
    public required string UserName { get; init; }
    public string? DisplayName { get; init; }
    public string? Email { get; init; }
}
