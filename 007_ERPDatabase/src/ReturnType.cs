using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class ReturnType : BaseEntity
    {
        private bool _hasValue;

        public bool HasValue
        {
            get { return _hasValue; }
            set { SetProperty(ref _hasValue, value, nameof(HasValue)); }
        }
    }
}
