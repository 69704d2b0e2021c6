using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class Iter : BaseEntity
    {
        public Iter()
        {
            Activities = new ObservableCollection<Activity>();
        }

        public virtual ObservableCollection<Activity> Activities { get; set; }
    }
}
