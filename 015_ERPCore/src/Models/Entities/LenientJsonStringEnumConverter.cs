namespace ERP.Core.Models.Entities;

using System.Text.Json;
using System.Text.Json.Serialization;

/// <summary>
/// Reads an optional enum from its name (any case) or its number and writes its name; a name or
/// number the enum does not know is read as null instead of failing the whole object.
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
                return Enum.TryParse(reader.GetString(), true, out TEnum value) && Enum.IsDefined(value) ? value : null;
            case JsonTokenType.Number:
                return reader.TryGetInt32(out int number) && Enum.IsDefined(typeof(TEnum), number) ? (TEnum)Enum.ToObject(typeof(TEnum), number) : null;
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
