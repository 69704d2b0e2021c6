using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// CarriageType delete form view model.
    /// </summary>
    public class CarriageTypeDeleteViewModel : BaseDeleteViewModel<CarriageTypeModel, CarriageType>
    {
        
        /// <summary>
        /// Constructor method for CarriageTypeDeleteViewModel class.
        /// </summary>
        /// <param name="editableListViewModel"></param>
        /// <param name="model"></param>
        public CarriageTypeDeleteViewModel(IEditableListViewModel<CarriageTypeModel, CarriageType> editableListViewModel, CarriageTypeModel model) : base(editableListViewModel, model)
        {
        }

        /// <summary>
        /// Method that proceeds to execute an entity instance delete request in database and close dialog window.
        /// </summary>
        public override void Delete()
        {
            // The base delete runs before the refresh, so the reloaded list no longer contains the
            // row.
            base.Delete();
            this.SourceEditableListViewModel.Filter();
        }

        /// <summary>
        /// Method that proceeds to close carriage type delete form view model.
        /// </summary>
        public override void Cancel()
        {
            // Only closes the dialog; nothing is written to the database.
            this.CloseDialog();
        }
    }
}
