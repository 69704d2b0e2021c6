/*
 * Base view model for board-style widgets built on a user widget grid row: it keeps the hosting
 * UserControl and starts loading as soon as it is built. The constructor runs PopulateData on a
 * worker thread and raises IsLoading around it. PopulateData does nothing here, so derived classes
 * override it to fill their data.
 */
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;

namespace ERP.Core.ViewModels.Widgets.Templates.Base
{
    public abstract class BoardWidgetViewModel : BaseViewViewModel<UserWidgetWidgetGridModel, Database.UserWidgetWidgetGrid>
    {
        public UserControl UserControl { get; set; }

        private bool _isLoading;

        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                _isLoading = value;
                NotifyPropertyChanged("IsLoading");
            }
        }

        /// <summary>
        /// A new WidgetModel is built on every read, so AreNotesEmpty wraps the widget entity
        /// afresh each time.
        /// </summary>
        public WidgetModel WidgetModel => new WidgetModel(this.Model.Entity.WidgetWidgetGrid.Widget);

        public bool AreNotesEmpty => !WidgetModel.Notes.Any();

        public BoardWidgetViewModel(IEditableListViewModel<UserWidgetWidgetGridModel, Database.UserWidgetWidgetGrid> editableListViewModel, UserWidgetWidgetGridModel model, UserControl userControl) : base(editableListViewModel, model)
        {
            UserControl = userControl;
            Task.Run(() =>
            {
                IsLoading = true;
                PopulateData();
                IsLoading = false;
            });
        }

        public virtual void PopulateData()
        {

        }
    }
}
