using System.Collections.Generic;

namespace ERP.Domain.Utilities.Dictionary
{
    /// <summary>
    /// Lets an optional value, null included, be the key of a dictionary (e.g. the "all" entry of
    /// a yes/no/all choice).
    /// </summary>
    public class KeyWrapper<T> where T : struct
    {
        public KeyWrapper(T? key)
        {
            Key = key;
        }

        public T? Key { get; }

        public override bool Equals(object obj) => obj is KeyWrapper<T> other && EqualityComparer<T?>.Default.Equals(Key, other.Key);

        public override int GetHashCode() => Key.HasValue ? Key.Value.GetHashCode() : 0;

        public override string ToString() => Key?.ToString() ?? string.Empty;
    }
}
