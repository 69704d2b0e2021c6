/*
 * Fills the selection list with every paper type not flagged deleted, wrapping each in a selection
 * item that is given the inherited UpdateAction as its toggle callback.
 */
using ERP.Core.ViewModels.ComboBoxItems;
using ERP.Database;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.PaperTypes
{
    [SuppressMessage("Minor Code Smell", "S101:Types should be named in PascalCase", Justification = "Third party convention.")]
    public class PaperTypeSelectionViewModel : BaseSelectionViewModel<PaperTypeSelectionItem>
    {
        public PaperTypeSelectionViewModel(string title) : base(title)
        {
            BuildItemsWrapper();
        }

        public override async Task BuildItems()
        {
            // Deleted rows are excluded in the query itself, and the result is materialized before
            // any item is built.
            var list = DbContext.PaperTypes.Where(x => !x.IsDeleted).ToList();
            foreach (var item in list)
            {
                Items.Add(new PaperTypeSelectionItem(item, UpdateAction));
            }
        }
    }
}
