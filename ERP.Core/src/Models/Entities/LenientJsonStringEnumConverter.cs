using System.Text.Json;
using System.Text.Json.Serialization;

namespace ERP.Core.Models.Entities;

/// <summary>
/// Reads an optional enum filter value given by name (any case) or by number; a value that names
/// no member, or an empty one, reads as null instead of failing the whole filter. Writes the name.
/// </summary>
public sealed class LenientJsonStringEnumConverter<TEnum> : JsonConverter<TEnum?>
    where TEnum : struct, Enum
{
    public override bool HandleNull => true;

    public override TEnum? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        switch (reader.TokenType)
        {
            case JsonTokenType.String:
                var text = reader.GetString();
                if (!string.IsNullOrWhiteSpace(text)
                    && Enum.TryParse(text.Trim(), ignoreCase: true, out TEnum named)
                    && Enum.IsDefined(named))
                    return named;
                return null;
            case JsonTokenType.Number:
                if (reader.TryGetInt64(out var number))
                {
                    var value = (TEnum)Enum.ToObject(typeof(TEnum), number);
                    if (Enum.IsDefined(value))
                        return value;
                }
                return null;
            default:
                reader.Skip();
                return null;
        }
    }

    public override void Write(Utf8JsonWriter writer, TEnum? value, JsonSerializerOptions options)
    {
        if (value.HasValue)
            writer.WriteStringValue(value.Value.ToString());
        else
            writer.WriteNullValue();
    }
}
