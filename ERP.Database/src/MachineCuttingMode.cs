namespace ERP.Database
{
    /// <summary>
    /// A way a machine cuts, known by its code.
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
