/*
 * Fills the selection list with the non-deleted FefcoBox rows visible to the session's user type,
 * and gives each item the view model's UpdateAction so selection changes reach it.
 */
using System.Linq;
using System.Threading.Tasks;
using ERP.Core.ViewModels.ComboBoxItems;
using ERP.Database;
using ERP.Domain.Components;
using LinqKit;
// ReSharper disable LocalizableElement

namespace ERP.Core.ViewModels.FefcoBoxs;

public class FefcoBoxSelectionViewModel : BaseSelectionViewModel<FefcoBoxSelectionItem>
{
    public FefcoBoxSelectionViewModel(string title) : base(title)
    {
        BuildItemsWrapper();
    }

    public override async Task BuildItems()
    {
        var userType = SessionHandler.GetUserType();

        var predicate = PredicateBuilder.True<FefcoBox>();

        // A null user type shows nothing. A user type that is itself a FefcoBox shows only that
        // box. Any other type keeps the always-true predicate and shows every box.
        switch (userType)
        {
            case null:
                predicate = x => false;
                break;
            case FefcoBox fefcoBox:
                predicate = x => x.Id == fefcoBox.Id;
                break;
        }

        var fefcoBoxes = DbContext.FefcoBoxes.Where(x => !x.IsDeleted).Where(predicate).ToList();

        foreach (var business in fefcoBoxes) Items.Add(new FefcoBoxSelectionItem(business, UpdateAction));
    }
}
