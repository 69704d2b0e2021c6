namespace ERP.Core.ViewModels.FefcoBoxExpressions
{
    using System.Collections.ObjectModel;

    using ERP.Core.Models;
    using ERP.Core.UserControls.ApplicationFunctionalities;
    using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
    using ERP.Core.UserControls.FefcoBoxExpressions;
    using ERP.Database;

    /// <summary>
    /// Lists the formula lines of a box style inside its add and edit screens and opens the add and
    /// edit dialogs for them; the box's own save persists them.
    /// </summary>
    public class FefcoBoxExpressionsInnerEditableListViewModel : BaseInnerEditableListViewModel<FefcoBoxExpressionModel, FefcoBoxExpression>
    {
        public FefcoBoxExpressionsInnerEditableListViewModel(ObservableCollection<FefcoBoxExpression> fatherCollection, ErpDatabaseContainer dbContext)
            : base(fatherCollection, dbContext)
        {
        }

        public override FefcoBoxExpressionModel ModelBuilder(FefcoBoxExpression entity)
        {
            return new FefcoBoxExpressionModel(entity);
        }

        public override void Add(object param)
        {
            // The add dialog gives the new line the next sequence and puts it in the collection.
            DynaWindow window = new AddWindow(new FefcoBoxExpressionAdd(this, new FefcoBoxExpressionModel(new FefcoBoxExpression())), false);
            WindowsManager.OpenWindowDialog(window, Window, "FefcoBoxExpressions.FefcoBoxExpressionAdd.Title.Label");
        }

        public override void Edit(FefcoBoxExpressionModel model)
        {
            DynaWindow window = new EditWindow(new FefcoBoxExpressionEdit(this, model), false);
            WindowsManager.OpenWindowDialog(window, Window, "FefcoBoxExpressions.FefcoBoxExpressionEdit.Title.Label");
        }

        public override void Delete(FefcoBoxExpressionModel model)
        {
            FatherCollection.Remove(model.Entity);
            // Only a tracked line is removed from the context; the box's save renumbers the rest.
            if (DbContext.Entry(model.Entity).State != System.Data.Entity.EntityState.Detached)
            {
                DbContext.FefcoBoxExpressions.Remove(model.Entity);
            }
            NotifyPropertyChanged("ModelsList");
        }
    }
}
