namespace ERP.Domain.Components.Paginator
{
    /// <summary>
    /// A choice of how many records a page holds.
    /// </summary>
    public class PaginationLimit
    {
        public PaginationLimit(int limit)
        {
            Limit = limit;
        }

        public int Limit { get; }

        public override bool Equals(object obj) => obj is PaginationLimit other && other.Limit == Limit;

        public override int GetHashCode() => Limit;

        public override string ToString() => Limit.ToString();
    }
}
