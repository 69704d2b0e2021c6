/*
 * Wraps one flute machine catalogue as an item in the inner editable list of a machine catalogue,
 * with all behaviour coming from BaseCollectionItemViewModel.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;

namespace ERP.Core.ViewModels.FluteMachineCatalogs
{
    /// <summary>
    /// One flute machine catalogue of a machine catalogue's inner list.
    /// </summary>
    public class FluteMachineCatalogCollectionItemViewModel : BaseCollectionItemViewModel<FluteMachineCatalogModel, FluteMachineCatalog>
    {
        /// <summary>
        /// Hands the model, window, shared database context and owning inner list to the base
        /// class, which ties this item to that list.
        /// </summary>
        public FluteMachineCatalogCollectionItemViewModel(FluteMachineCatalogModel model, DynaWindow window, ErpDatabaseContainer dbContext, FluteMachineCatalogsInnerEditableListViewModel source)
            : base(model, window, dbContext, source)
        {
        }
    }
}
