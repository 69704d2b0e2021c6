namespace ERP.Core.ViewModels.FefcoBoxesFluteDefinitionAdjustments
{
    using System.Collections.ObjectModel;

    using ERP.Core.Models;
    using ERP.Core.UserControls.ApplicationFunctionalities;
    using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
    using ERP.Core.UserControls.FefcoBoxesFluteDefinitionAdjustments;
    using ERP.Database;

    /// <summary>
    /// Lists the flute adjustments of a box style inside its add and edit screens and opens the add
    /// and edit dialogs for them; the box's own save persists them.
    /// </summary>
    public class FefcoBoxesFluteDefinitionAdjustmentsInnerEditableListViewModel : BaseInnerEditableListViewModel<FefcoBoxFluteDefinitionAdjustmentModel, FefcoBoxFluteDefinitionAdjustment>
    {
        public FefcoBoxesFluteDefinitionAdjustmentsInnerEditableListViewModel(ObservableCollection<FefcoBoxFluteDefinitionAdjustment> fatherCollection, ErpDatabaseContainer dbContext)
            : base(fatherCollection, dbContext)
        {
        }

        public override FefcoBoxFluteDefinitionAdjustmentModel ModelBuilder(FefcoBoxFluteDefinitionAdjustment entity)
        {
            return new FefcoBoxFluteDefinitionAdjustmentModel(entity);
        }

        public override void Add(object param)
        {
            DynaWindow window = new AddWindow(new FefcoBoxFluteDefinitionAdjustmentAdd(this, new FefcoBoxFluteDefinitionAdjustmentModel(new FefcoBoxFluteDefinitionAdjustment())), false);
            WindowsManager.OpenWindowDialog(window, Window, "FefcoBoxesFluteDefinitionAdjustments.FefcoBoxFluteDefinitionAdjustmentAdd.Title.Label");
        }

        public override void Edit(FefcoBoxFluteDefinitionAdjustmentModel model)
        {
            DynaWindow window = new EditWindow(new FefcoBoxFluteDefinitionAdjustmentEdit(this, model), false);
            WindowsManager.OpenWindowDialog(window, Window, "FefcoBoxesFluteDefinitionAdjustments.FefcoBoxFluteDefinitionAdjustmentEdit.Title.Label");
        }

        public override void Delete(FefcoBoxFluteDefinitionAdjustmentModel model)
        {
            FatherCollection.Remove(model.Entity);
            // Only a tracked adjustment is removed from the context; a new one was never saved.
            if (DbContext.Entry(model.Entity).State != System.Data.Entity.EntityState.Detached)
            {
                DbContext.Set<FefcoBoxFluteDefinitionAdjustment>().Remove(model.Entity);
            }
            NotifyPropertyChanged("ModelsList");
        }
    }
}
