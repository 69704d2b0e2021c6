/*
 * Fills a selection list with deposits that are not deleted, optionally limited to one deposit
 * type. Each item receives the inherited update callback and this view model's location callback,
 * so changing any item's selection reaches both.
 */
namespace ERP.Core.ViewModels
{
    using ERP.Core.ViewModels.ComboBoxItems;
    using ERP.Database;
    using System.Data.Entity;
    using System.Linq;
    using System.Threading.Tasks;

    public class DepositSelectionViewModel : BaseSelectionViewModel<DepositSelectionItem>
    {
        public int? DepositTypeId { get; set; }
        public System.Action UpdateDepositLocationSelection { get; set; }

        public DepositSelectionViewModel(
            string title,
            int? depositTypeId = null,
            System.Action updateDepositLocationSelection = null
        ) : base(title)
        {
            DepositTypeId = depositTypeId;
            UpdateDepositLocationSelection = updateDepositLocationSelection;

            // The type filter and the callback are assigned before this call, so any items built
            // during construction already see them.
            BuildItemsWrapper();
        }

        public async override Task BuildItems()
        {
            // A null DepositTypeId turns the type condition off. Otherwise only deposits whose
            // type equals it pass. Only Id, Code and Description are fetched.
            var deposits = await DbContext.Deposits
                .Where(x => !x.IsDeleted &&
                    (DepositTypeId == null || (DepositTypeId != null && x.DepositTypeId == DepositTypeId)))
                .Select(x => new { x.Id, x.Code, x.Description })
                .ToListAsync();

            foreach (var deposit in deposits)
            {
                // Every item is given the same two delegate instances, which are captured at the
                // moment it is created.
                Items
                    .Add(new DepositSelectionItem(deposit.Id, deposit.Code, deposit.Description, UpdateAction, UpdateDepositLocationSelection));
            }
        }
    }
}
