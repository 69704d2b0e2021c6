using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// City delete form view model.
    /// </summary>
    public class CityDeleteViewModel : BaseDeleteViewModel<CityModel, City>
    {
        
        /// <summary>
        /// Constructor method for CityDeleteViewModel class.
        /// </summary>
        /// <param name="editableListViewModel"></param>
        /// <param name="model"></param>
        public CityDeleteViewModel(IEditableListViewModel<CityModel, City> editableListViewModel, CityModel model) : base(editableListViewModel, model)
        {
        }

        /// <summary>
        /// Method that proceeds to execute an entity instance delete request in database and close dialog window.
        /// </summary>
        public override void Delete()
        {
            // The base delete runs before the refresh, so the reloaded list no longer contains the
            // city.
            base.Delete();
            this.SourceEditableListViewModel.Filter();
        }
    }
}
