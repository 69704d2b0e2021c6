/*
 * Wraps an invenfisdet entity with the display names nomarticulo, nombodega, nommarca and
 * nomgrupoart, and exposes the entity's impre flag for binding.
 */
using Fennetix.Common.Core;

namespace ERP.Entities.Results.Inventory
{
    public class InvenFisDetResult : BindableBase
    {
        public invenfisdet invenfisdet { get; set; }
        public string nomarticulo { get; set; }
        public string nombodega { get; set; }
        public string nommarca { get; set; }
        public string nomgrupoart { get; set; }
        public bool impre
        {
            get { 
                // Reads false while invenfisdet is null, so the getter works before an entity is
                // attached.
                return invenfisdet != null && invenfisdet.impre;
            }
            set
            {
                // The setter has no null check, so invenfisdet must be assigned before impre is
                // set; OnPropertyChanged fires only when the value actually changes.
                if(value != invenfisdet.impre)
                {
                    invenfisdet.impre = value;
                    OnPropertyChanged("impre");
                }
            }
        }
    }
}
