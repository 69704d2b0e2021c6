/*
 * Lists the plants linked to a supplier as selectable items. The supplier id comes from a delegate
 * read when the items are built, so it reflects the caller's current supplier. Each item receives
 * the base UpdateAction to report selection changes.
 */
namespace ERP.Core.ViewModels
{
    using ERP.Core.ViewModels.ComboBoxItems;
    using ERP.Database;
    using System;
    using System.Linq;
    using System.Threading.Tasks;

    public class PlantSelectionViewModel : BaseSelectionViewModel<PlantSelectionItem>
    {
        public Func<int> GetSupplierId { get; set; }

        public PlantSelectionViewModel(string title, Func<int> getSupplierId) : base(title)
        {
            // Stored before BuildItemsWrapper runs, because BuildItems invokes this delegate.
            this.GetSupplierId = getSupplierId;
            this.BuildItemsWrapper();
        }

        public async override Task BuildItems()
        {
            int supplierId = this.GetSupplierId.Invoke();

            // Only supplier–plant links not flagged as deleted are kept, and each is projected to
            // its Plant. ToList is synchronous, so the query blocks despite the async signature.
            var plants = this.DbContext.SuppliersPlants
                            .Where(x => x.IsDeleted == false && x.SupplierId == supplierId)
                            .Select(x => x.Plant)
                            .ToList();
            foreach (Plant plant in plants)
            {
                // Every item shares this view model's UpdateAction, so any toggle notifies the
                // same owner.
                this.Items.Add(new PlantSelectionItem(plant, this.UpdateAction));
            }
        }
    }
}
