/*
 * Filter model for customers that wraps a given Customer (or a new one when none is given), adds
 * an optional AgentId filter, and hands property-change events to the base entity handler.
 */
using ERP.Database;
using ERP.Domain;
using System.ComponentModel;

namespace ERP.Core.Models
{

   public class CustomerFilterModel : BaseFilterModel<Customer, IGenericTable<ITableField>>
    {
        public int? AgentId { get; set; }
        public CustomerFilterModel(Customer entity = null) : base(entity ?? new Customer())
        {
        }

        public override void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnEntityPropertyChanged(sender, e);
        }
    }
}
