using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// The quality delete view model.
    /// </summary>
    public class QualityDeleteViewModel : BaseDeleteViewModel<QualityModel, Quality>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="QualityDeleteViewModel"/> class.
        /// </summary>
        /// <param name="editableListViewModel"> The editable list view model. </param>
        /// <param name="model"> The model to be deleted. </param>
        public QualityDeleteViewModel(IEditableListViewModel<QualityModel, Quality> editableListViewModel, QualityModel model)
        : base(editableListViewModel, model)
        {
        }

        /// <summary>
        /// Deletes the last selected Entity
        /// </summary>
        public override void Delete()
        {
            // The list is refreshed after deletion so the removed quality disappears from the
            // current page.
            base.Delete();

            SourceEditableListViewModel.Filter();
        }
    }
}
