namespace ERP.Core.Common
{
    /// <summary>
    /// A key with a count, such as one group of a grouping and the number of its elements.
    /// </summary>
    public class Pair<TKey, TCount>
    {
        public Pair(TKey key, TCount nCount)
        {
            Key = key;
            this.nCount = nCount;
        }

        public TKey Key { get; }

        public TCount nCount { get; }
    }

    /// <summary>
    /// A key with a count and the group they were taken from.
    /// </summary>
    public class Pair<TKey, TCount, TGroup> : Pair<TKey, TCount>
    {
        public Pair(TKey key, TCount nCount, TGroup group)
            : base(key, nCount)
        {
            Group = group;
        }

        public TGroup Group { get; }
    }
}
