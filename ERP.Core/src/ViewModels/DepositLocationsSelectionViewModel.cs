/*
 * Loads the non-deleted deposit locations into selection items, optionally limited to the deposits
 * that a caller-supplied function returns. The function is read at build time, so the list
 * reflects whatever deposit ids it gives when the items are built.
 */
using ERP.Core.ViewModels.ComboBoxItems;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;


namespace ERP.Core.ViewModels
{
    public class DepositLocationsSelectionViewModel : BaseSelectionViewModel<DepositLocationSelectionItem>
    {
        public Func<List<int>> GetDepositIds { get; set; }
        public DepositLocationsSelectionViewModel(string title, Func<List<int>> getDepositIds) : base(title)
        {
            GetDepositIds = getDepositIds;
            // The items are built once from the constructor, so GetDepositIds must already be set
            // by this point.
            BuildItemsWrapper();
        }

        public override async Task BuildItems()
        {
            // GetDepositIds may run twice here. A null delegate, a null list or an empty list all
            // turn the filter off and load every non-deleted location.
            bool shouldFilterByDeposit = GetDepositIds != null && GetDepositIds()?.Any() == true;
            var depositIds = (GetDepositIds != null ? GetDepositIds() : null) ?? new List<int>();

            // The ternary sits inside the query, so with filtering off the deposit condition is
            // simply true.
            var depositLocations = await DbContext.DepositLocations.Where(x => !x.IsDeleted)
                    .Where(x => shouldFilterByDeposit ? depositIds.Contains(x.DepositId) : true)
                    .Select(x => new { x.Id, x.Code, x.Description })
                    .ToListAsync();

            foreach(var location in depositLocations)
            {
                // Each item gets the base UpdateAction, so selecting or clearing a location calls
                // back into this view model.
                Items.Add(new DepositLocationSelectionItem(location.Id, location.Code, location.Description, UpdateAction));
            }
        }
    }
}
