using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// The routing of a product, made of its work phases.
    /// </summary>
    public class ProductRouting : BaseEntity
    {
        public ProductRouting()
        {
            WorkPhases = new ObservableCollection<WorkPhase>();
        }

        public virtual ObservableCollection<WorkPhase> WorkPhases { get; set; }
    }
}
