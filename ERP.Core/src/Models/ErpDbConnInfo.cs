namespace ERP.Core.Models;

/// <summary>
/// ERP veritabanı bağlantı bilgisi — sunucu, veritabanı, veritabanı türü ve oturum bilgileri.
/// </summary>
public sealed record ErpDbConnInfo
{
    public string Server { get; init; } = string.Empty;
    public string Database { get; init; } = string.Empty;
    public int DbType { get; init; }
    public string User { get; init; } = string.Empty;
    public string Password { get; init; } = string.Empty;

    /// <summary>
    /// SQL login bilgisi verilmis mi (<see cref="User"/> dolu) — Windows auth'tan (user bos) ayirt etmek icin.
    /// Karar yalniz user uzerinden verilir.
    /// </summary>
    public bool HasSqlCredentials => !string.IsNullOrWhiteSpace(User);
}
