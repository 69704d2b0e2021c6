/*
 * Offers the non-deleted destinations linked to a customer as selectable rows, each labelled "Code
 * - Name1" and wired to the view model's update callback. The customer id is read through a
 * delegate when the items are built. An id of 0 lists the destinations of every customer.
 */
using ERP.Core.ViewModels.ComboBoxItems;
using ERP.Database;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    public class DestinationSelectionViewModel : ComboBoxItems.BaseSelectionViewModel<DestinationSelectionItem>
    {
        /// <summary>
        /// A delegate rather than a fixed id, so building the items uses whichever customer is
        /// current at that moment.
        /// </summary>
        public Func<int> GetCustomerId { 
            get; 
            set; 
        }
        public DestinationSelectionViewModel(string title, Func<int> getCustomerId) : base(title)
        {
            GetCustomerId = getCustomerId;
            this.BuildItemsWrapper();
        }

        public override async Task BuildItems()
        {
            var customerId = GetCustomerId.Invoke();
            // Distinct removes repeats when the same destination is linked more than once, for
            // example to several customers when the id is 0.
            var customerDestination = (from d in DbContext.CustomersDestinations
                                       where 
                                       !d.IsDeleted && (customerId == 0 || d.CustomerId == customerId)
                                       select d.Destination).Distinct().ToList();
            foreach (var dest in customerDestination)
            {
                this.Items.Add(new DestinationSelectionItem(dest, this.UpdateAction));
            }
        }
    }

    public class DestinationSelectionItem : ComboBoxItems.BaseSelectionItem
    {
        private bool _isSelected;

        #region PUBLIC PROPERTIES
        public Destination Destination { 
            get; 
            set; 
        }
        public override bool IsSelected 
        {
            get => _isSelected;
            set
            {
                // The field is stored before UpdateAction runs, so the callback sees the new
                // value.
                this._isSelected = value;
                UpdateAction();
                NotifyPropertyChanged();
            }
        }
        public Action UpdateAction
        {
            get;
            set;
        }
        public override String DisplayMemberPath
        {
            get
            {
                // Example: code "D01" and Name1 "Depot" give "D01 - Depot".
                return Destination.Code + " - " + Destination.Name1;
            }
        }
        #endregion

        public DestinationSelectionItem(Destination destination, Action updateAction)
        {
            Id = destination.Id;
            Destination = destination;
            UpdateAction = updateAction;
        }
    }
}
