using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Class that represents the view model for the ConaiCodification Delete.
    /// </summary>
    public class ConaiCodificationDeleteViewModel : BaseDeleteViewModel<ConaiCodificationModel, ConaiCodification>
    {
        #region Instance

        /// <summary>
        /// Public constructor that initializes a new instance of the ConaiCodificationDeleteViewModel class.
        /// </summary>
        /// <param name="editableListViewModel">The list of ConaiCodifications</param>
        /// <param name="model">The model where the entity is passed</param>
        public ConaiCodificationDeleteViewModel(IEditableListViewModel<ConaiCodificationModel, ConaiCodification> editableListViewModel, ConaiCodificationModel model) : base(editableListViewModel, model)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Public method to delete the model
        /// </summary>
        public override void Delete()
        {
            // The base class deletes first; the list is refreshed afterwards so the removed row
            // disappears.
            base.Delete();
            this.SourceEditableListViewModel.Filter();
        }

        #endregion
    }
}
