using System.Text.Json;
using System.Text.Json.Serialization;

namespace ERP.Core.Models;

/// <summary>
/// Bir ERP kaydının tipli alanlarını taşır — alan adları büyük/küçük harf duyarsız.
/// Okuma/yazma <b>canonical ERP metadata adı</b> (ör. <c>BAKIYE</c>, <c>CHECKSUM</c>) ile.
/// </summary>
[JsonConverter(typeof(ErpFieldBagJsonConverter))]
public sealed class ErpFieldBag : IReadOnlyCollection<KeyValuePair<string, ErpFieldValue>>
{
    private readonly Dictionary<string, ErpFieldValue> _items
        = new(StringComparer.OrdinalIgnoreCase);

    public int Count => _items.Count;

    /// <summary>Alanı indeksle okur/yazar. Yazmada anahtar boş, değer null olamaz.</summary>
    public ErpFieldValue this[string key]
    {
        get => _items[key];
        set
        {
            ArgumentException.ThrowIfNullOrWhiteSpace(key);
            ArgumentNullException.ThrowIfNull(value);
            _items[key] = value;
        }
    }

    public bool Contains(string key) => _items.ContainsKey(key);

    public bool TryGet(string key, [System.Diagnostics.CodeAnalysis.NotNullWhen(true)] out ErpFieldValue? value)
        => _items.TryGetValue(key, out value);

    /// <summary>Tipli değer getirir — alan ya da değer yoksa <c>default</c>; tip uymuyorsa <see cref="Convert.ChangeType(object, Type, IFormatProvider)"/> ile çevrilir.</summary>
    public T? GetAs<T>(string key)
    {
        // A missing field and a field holding null both give default(T), so the two cannot be told
        // apart here; use TryGet for that.
        if (!_items.TryGetValue(key, out var value) || value.Value is null)
        {
            return default;
        }

        // Conversion uses the invariant culture, so a stored "1.5" turns into a double the same
        // way on every machine; a value that cannot convert throws.
        return value.Value is T typed
            ? typed
            : (T)Convert.ChangeType(value.Value, Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T), System.Globalization.CultureInfo.InvariantCulture);
    }

    public bool Remove(string key) => _items.Remove(key);

    public void Clear() => _items.Clear();

    /// <summary>Kopya — alanlar yeni bir koleksiyona aktarılır, değer nesneleri paylaşılır.</summary>
    public ErpFieldBag Clone()
    {
        var copy = new ErpFieldBag();
        foreach (var (key, value) in _items)
        {
            // Writes straight to the inner dictionary, skipping the indexer checks, because
            // entries already in the source bag have passed them.
            copy._items[key] = value;
        }

        return copy;
    }

    public IEnumerator<KeyValuePair<string, ErpFieldValue>> GetEnumerator() => _items.GetEnumerator();

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
}

/// <summary>
/// <see cref="ErpFieldBag"/>'i JSON nesnesi olarak okur/yazar: her alan adı bir property, değeri
/// <see cref="ErpFieldValue"/> olarak serileştirilir. Null değerli property'ler okunurken atlanır.
/// </summary>
public sealed class ErpFieldBagJsonConverter : JsonConverter<ErpFieldBag>
{
    public override ErpFieldBag? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        if (reader.TokenType == JsonTokenType.Null)
        {
            return default;
        }

        if (reader.TokenType != JsonTokenType.StartObject)
        {
            throw new JsonException("ErpFieldBag JSON object bekleniyor.");
        }

        var bag = new ErpFieldBag();
        while (reader.Read())
        {
            if (reader.TokenType == JsonTokenType.EndObject)
            {
                return bag;
            }

            if (reader.TokenType != JsonTokenType.PropertyName)
            {
                throw new JsonException("ErpFieldBag property adi bekleniyor.");
            }

            var key = reader.GetString() ?? throw new JsonException("ErpFieldBag key null olamaz.");
            reader.Read();
            // A null property value is skipped, so {"A":null} reads back as a bag with no A at
            // all, not an A holding null.
            if (reader.TokenType == JsonTokenType.Null)
            {
                continue;
            }

            var value = JsonSerializer.Deserialize<ErpFieldValue>(ref reader, options)
                ?? throw new JsonException($"ErpFieldBag '{key}' degeri deserialize edilemedi.");
            // The indexer ignores case, so properties differing only in case ("a", "A") collapse
            // into one entry and the last one wins.
            bag[key] = value;
        }

        // The loop only ends normally on EndObject; running out of input first means the JSON was
        // cut off.
        throw new JsonException("ErpFieldBag JSON akimi sonu beklenmedik.");
    }

    public override void Write(Utf8JsonWriter writer, ErpFieldBag value, JsonSerializerOptions options)
    {
        ArgumentNullException.ThrowIfNull(writer);
        ArgumentNullException.ThrowIfNull(value);

        writer.WriteStartObject();
        foreach (var item in value)
        {
            writer.WritePropertyName(item.Key);
            JsonSerializer.Serialize(writer, item.Value, options);
        }

        writer.WriteEndObject();
    }
}
