using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using System.Windows;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// No behaviour is overridden, so deletion uses only the base class logic.
    /// </summary>
    public class CustomerDestinationDeleteViewModel : BaseDeleteViewModel<CustomerDestinationModel, CustomerDestination>
    {
        #region Instance

        /// <summary>
        /// Public constructor that initializes a new instance of the CustomerDestinationDeleteViewModel class.
        /// </summary>
        /// <param name="editableListViewModel">The list of CustomerDestinations.</param>
        /// <param name="model">The model where the entity is passed.</param>
        public CustomerDestinationDeleteViewModel(IEditableListViewModel<CustomerDestinationModel, CustomerDestination> editableListViewModel, CustomerDestinationModel model) : base(editableListViewModel, model)
        {
        }

        #endregion

    }
}
