/*
 * Loads the connection records of one table record, limited to the given connection classes and
 * excluding deleted ones, into an observable collection for binding.
 */
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ERP.Core.ViewModels.DynaConnections
{
    public class DynaConnectionsViewModel : BaseViewModel
    {
        private string InterfaceName { get; set; }
        private string RequestName { get; set; }
        public ObservableCollection<DynaConnection> DynaConnections { get; set; }

        public DynaConnectionsViewModel(int id, List<string> dynaConnectClasses) : base()
        {
            // The query runs once, in the constructor; an empty class list or an id with no
            // matches yields an empty collection, not null.
            List<DynaConnection> dynaConnections = DbContext.DynaConnections
                .Where(x => dynaConnectClasses.Contains(x.DynaConnectClass) && !x.IsDeleted && x.TableRecordId == id)
                .ToList();
            
            DynaConnections = new ObservableCollection<DynaConnection>(dynaConnections);
        }
    }
}
