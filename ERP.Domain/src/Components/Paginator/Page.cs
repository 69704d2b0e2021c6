namespace ERP.Domain.Components.Paginator
{
    /// <summary>
    /// A page of a paginated list: its zero-based index and the number shown on its button.
    /// </summary>
    public class Page
    {
        public Page(int index)
        {
            Index = index;
            Number = (index + 1).ToString();
        }

        public int Index { get; }

        public string Number { get; }

        public static Page FirstPage => new Page(0);

        public override bool Equals(object obj) => obj is Page page && page.Index == Index;

        public override int GetHashCode() => Index;

        public override string ToString() => Number;
    }
}
