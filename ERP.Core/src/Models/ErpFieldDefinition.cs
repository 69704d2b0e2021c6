using System.Diagnostics.CodeAnalysis;

namespace ERP.Core.Models;

/// <summary>
/// Bir ERP varlığının tek alan/ilişki/koleksiyon sözleşmesi.
/// </summary>
/// <remarks>
/// <see cref="Name"/> = ERP'nin kanonik alan adı (ör. <c>GCTARIH</c>, <c>BAKIYE</c>); COM tarafındaki
/// adı farklıysa <see cref="NativeName"/> ile verilir.
/// </remarks>
public sealed record ErpFieldDefinition
{
    /// <summary>Alan adı — büyük/küçük harf duyarsız tam eşleşme.</summary>
    public required string Name { get; init; }

    /// <summary>Alan tipi.</summary>
    public required ErpFieldKind Kind { get; init; }

    /// <summary>Maksimum uzunluk (yalnız <see cref="ErpFieldKind.Text"/>).</summary>
    public int? MaxLength { get; init; }

    /// <summary>Kayıt kaydederken zorunlu mu.</summary>
    public bool IsMandatory { get; init; }

    /// <summary>Kullanıcı tanımlı (UserDefined) alan mı.</summary>
    public bool IsUserDefined { get; init; }

    /// <summary>Referans ilişkisinin hedef kayıt türü anahtarı (ör. <c>stock-card</c>, <c>currency</c>).</summary>
    public string? RefersTo { get; init; }

    /// <summary>Koleksiyon ise eleman türü/koleksiyon anahtarı (ör. <c>warehouse:header:transactions</c>).</summary>
    public string? CollectionOf { get; init; }

    /// <summary>Koleksiyon/eleman alanlarında üst koleksiyon (ör. <c>transactions</c>).</summary>
    public string? ParentPath { get; init; }

    /// <summary>COM tarafında gerçek alan adı (ör. <c>GC_TARIH</c>).</summary>
    public string? NativeName { get; init; }
}
