/*
 * View model for adding a series; the base class takes the list view model and the series model,
 * and SaveAsync passes this view model's DbContext to the model's Save.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;
using System.Threading.Tasks;
using System.Windows;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.UserControls.ApplicationFunctionalities;

namespace ERP.Core.ViewModels
{
    public class SeriesAddViewModel : BaseAddViewModel<SeriesModel, Database.Series>
    {
        /// <summary>
        /// The constructor only hands both arguments to the base class.
        /// </summary>
        public SeriesAddViewModel(IEditableListViewModel<SeriesModel, Database.Series> editableListViewModel, SeriesModel entityModel) : base(editableListViewModel, entityModel)
        {
        }

        /// <summary>
        /// Saving counts as successful only when Model.Save returns a Series; no message is shown
        /// here.
        /// </summary>
        public override async Task<bool> SaveAsync()
        {

            // Save runs synchronously and nothing here is awaited, so the returned task is already
            // complete when SaveAsync returns.
            Database.Series p = Model.Save(DbContext);
            if (p != null)
            {
                return true;
            }
            return false;
        }
    }
}
