namespace ERP.Database
{
    /// <summary>
    /// Database-first entity: a way a machine cuts, known by its code, with the columns its callers use.
    /// </summary>
    public class MachineCuttingMode : BaseEntity
    {
        private string _code;

        public string Code
        {
            get { return _code; }
            set { SetProperty(ref _code, value, nameof(Code)); }
        }
    }
}
