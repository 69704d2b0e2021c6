/*
 * Turns an enum type into a list of its values, or a list of value/description pairs, and caches
 * each list per type. The caches are static dictionaries, so each later call for the same type
 * returns the same list instance. A caller that changes that list changes it for every other
 * caller. GetDescription supplies each pair's text.
 */
using System.ComponentModel.DataAnnotations;
using System.Reflection;

namespace ERP.Constants;
public sealed class ConstantsHelper
{
    public const string KeyStr = "Key";
    public const string ValueStr = "Value";

    /// <summary>
    /// Keyed by the enum type and stored as object. The casts back to List&lt;T&gt; work because
    /// each entry is stored under typeof(T) for that same T.
    /// </summary>
    private static Dictionary<Type, object> colletions = new Dictionary<Type, object>();
    private static Dictionary<Type, object> dictionaries = new Dictionary<Type, object>();

    public static List<T> GetCollection<T>()
    {
        Type typ = typeof(T);
        if (!typ.IsEnum)
        {
            throw new ArgumentException("El parámetro de tipo debe ser una enumeración", nameof(typ));
        }

        if (colletions.ContainsKey(typ))
        {
            return (List<T>)colletions[typ];
        }

        List<T> coll = Enum.GetValues(typeof(T)).Cast<T>().ToList<T>();

        colletions.Add(typ, coll);

        return coll;
    }

    public static List<KeyValuePair<T, string>> GetDiccionario<T>()
    {
        Type typ = typeof(T);

        if (!typ.GetTypeInfo().IsEnum)
        {
            throw new ArgumentException("El parámetro de tipo debe ser una enumeración", nameof(typ));
        }

        if (dictionaries.ContainsKey(typ))
        {
            return (List<KeyValuePair<T, string>>)dictionaries[typ];
        }

        // ToDictionary needs a distinct key for each value, and Enum.GetValues returns one entry
        // per member name. An enum whose members share a value, such as ItTransFields with Tarete
        // and TareteID both 7, therefore makes this throw ArgumentException.
        List<KeyValuePair<T, string>> diccionario = Enum.GetValues(typ).Cast<T>().ToDictionary(en => en, en =>
        GetDescription(Enum.ToObject(typeof(T), en) as Enum)).ToList();

        dictionaries.Add(typ, diccionario);

        return diccionario;
    }

    public static string GetDescription(Enum currentEnum)
    {
        string description = string.Empty;
        // Looks up the member field by the name ToString gives and reads its DisplayAttribute. If
        // the attribute is present but Description is unset, the result is null rather than the
        // member name.
        var attribute = currentEnum.GetType().GetField(currentEnum.ToString()).GetCustomAttribute<DisplayAttribute>();
        if (attribute != null)
        {
            description = attribute.Description;
        }
        else
        {
            description = currentEnum.ToString();
        }
        return description;
    }
}
