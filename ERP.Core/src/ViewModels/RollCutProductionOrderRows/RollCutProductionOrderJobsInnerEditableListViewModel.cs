/*
 * Lists the production order rows of a roll-cut order grouped by job, and hosts one add or edit
 * control at a time in CurrentContent. Add and Edit build a user control whose view model receives
 * ReloadContent as its callback. When that callback runs, the hosted control is cleared and
 * ModelsList is rebuilt from the order's rows.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.RollCutProductionOrderRows;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.RollCutProductionOrderRows
{
    public class RollCutProductionOrderJobsInnerEditableListViewModel : BaseInnerEditableListViewModel<RollCutProductionOrderRowModel, ProductionOrderRow>
    {
        #region Backing Properties
        private UserControl _currentContent;
        private RollCutOrderModel _rollCutOrderModel;
        private bool disposedValue;
        #endregion

        #region Visualization Properties
        public UserControl CurrentContent
        {
            get => _currentContent;
            set
            {
                // The outgoing control's view model is disposed only when it is an add view model.
                if (_currentContent?.DataContext is RollCutProductionOrderJobAddViewModel)
                    (_currentContent.DataContext as RollCutProductionOrderJobAddViewModel).Dispose();

                _currentContent = value;

                // The incoming control's DataContext must derive from BaseViewModel, since it
                // receives this list's Window.
                if (_currentContent != null)
                    (_currentContent.DataContext as BaseViewModel).Window = Window;

                NotifyPropertyChanged(nameof(CurrentContent));
            }
        }
        public RollCutOrderModel RollCutOrderModel
        {
            get => _rollCutOrderModel;
            set
            {
                _rollCutOrderModel = value;
                NotifyPropertyChanged(nameof(RollCutOrderModel));
            }
        }
        /// <summary>
        /// A new collection is built on every read: the father rows that pass Predicate, ordered by
        /// job and then row number, each wrapped in a fresh row model. Raising change notification
        /// for ModelsList is what makes the view read it again.
        /// </summary>
        public ObservableCollection<RollCutProductionOrderRowModel> ModelsList =>
            new ObservableCollection<RollCutProductionOrderRowModel>(
                FatherCollection.Where(Predicate)
                .OrderBy(x => x.JobNumber)
                .ThenBy(x => x.RowNumber)
                .Select(child => ModelBuilder(child)));
        #endregion

        #region Constructors and Initialization

        public RollCutProductionOrderJobsInnerEditableListViewModel(
            ObservableCollection<ProductionOrderRow> fatherCollection, ErpDatabaseContainer dbContext, RollCutOrderModel sheetsOrderModel) : base(fatherCollection, dbContext)
        {
            // The order passed as sheetsOrderModel is the one whose rows are listed and handed to
            // the add and edit controls.
            RollCutOrderModel = sheetsOrderModel;
        }
        #endregion

        #region Command Mapping
        public void SetAdd(UserControl content = null)
        {
            // Hosts the given control, or by default a new add control that shares this list's
            // context, order and reload callback.
            if (content != null)
                CurrentContent = content;
            else
                CurrentContent = new RollCutProductionOrderRowAdd(ReloadContent, DbContext, RollCutOrderModel);
        }

        public void SetEdit(int sheetsOrderRowId)
        {
        }
        #endregion

        #region Inherited Methods
        public override bool CanAdd(object param)
        {
            // A job can be added only while the order itself has no validation errors.
            return !RollCutOrderModel.HasErrors;
        }

        public override void Add(object param)
        {
            SetAdd();
        }

        public override void Delete(RollCutProductionOrderRowModel model)
        {
        }

        public override void Edit(RollCutProductionOrderRowModel model)
        {
            // Opens the editor for the whole job that the selected row belongs to, passing the
            // row's job number rather than the row.
            CurrentContent = new RollCutProductionOrderRowEdit(ReloadContent, DbContext, RollCutOrderModel, model.Entity.JobNumber);
        }

        public override RollCutProductionOrderRowModel ModelBuilder(ProductionOrderRow entity)
        {
            return new RollCutProductionOrderRowModel(entity);
        }
        #endregion

        #region Inner(private) Methods
        public void ReloadContent()
        {
            // Setting CurrentContent to null disposes a hosted add view model through the setter
            // before the list is rebuilt.
            CurrentContent = null;
            NotifyPropertyChanged(nameof(ModelsList));
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            // Calls the base first; the flag only records that disposal has happened.
            base.Dispose(disposing);
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }
    }
}
