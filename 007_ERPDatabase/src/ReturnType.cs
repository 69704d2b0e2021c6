using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class ReturnType : BaseEntity
    {
        private bool _hasValue;
        private string _noLabel;
        private string _withOldLabel;

        public bool HasValue
        {
            get { return _hasValue; }
            set { SetProperty(ref _hasValue, value, nameof(HasValue)); }
        }

        public string NoLabel
        {
            get { return _noLabel; }
            set { SetProperty(ref _noLabel, value, nameof(NoLabel)); }
        }

        public string WithOldLabel
        {
            get { return _withOldLabel; }
            set { SetProperty(ref _withOldLabel, value, nameof(WithOldLabel)); }
        }
    }
}
