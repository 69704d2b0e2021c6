using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.UserControls.FluteRecipes;
using ERP.Core.ViewModels.Filters;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Main paged list of flute recipes, which opens the add and edit windows and the deletion
    /// dialog.
    /// </summary>
    public class FluteRecipesEditableListViewModel : BaseEditableListViewModel<FluteRecipeModel, FluteRecipe>
    {
        #region Constructor

        public FluteRecipesEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            // The filter view model calls back into Filter here, so the filter logic stays in this
            // list.
            FilterViewModel = new FluteRecipesFilterViewModel(Filter); // La action passata sarà eseguita quando viene chiamato il comando di filtro, in questa maniera posso implementare una logica diversa rispetto al semplice filtro dalla vista verso il viewModel
            var includedNavigationProperties = new List<string>()
            {
                "FluteDefinition"
            };
            // The flute definition is loaded together with each recipe so the list can show it
            // without a query per row.
            var queryBuilder = new QueryBuilder<FluteRecipe>(this.DbContext.FluteRecipes, null, null, null, includedNavigationProperties);
            queryBuilder.DefaultWhereExpressions.Add(entity => true); // Questa lista di espressioni è utile quando voglio fare delle where di default. Se le si mette a null darà errore. Se non si vogliono where di default va messo semplicemente a default(Expression)
            // Pages of 15 recipes, sorted by Id.
            Paginator = new Paginator<FluteRecipe>(
                 queryBuilder,
                 15,
                 7,
                 new Sorter<FluteRecipe>(new List<SortableField<FluteRecipe>>()
                 {
                    new SortableField<FluteRecipe>(entity => entity.Id, 1, (int)SortDirection.None),
                 })
            );
            // The first page is loaded as soon as the list is created.
            this.BuildListAsync(this.ModelBuilder);
        }


        #endregion

        #region Command Methods
        public override FluteRecipeModel ModelBuilder(FluteRecipe entity)
        {
            return new FluteRecipeModel(entity);
        }

        public override void Add(object param)
        {
            // A new recipe entity is wrapped in a model for the add form; nothing reaches the
            // database until that form is saved.
            WindowsManager.OpenWindow(new AddWindow(new FluteRecipeAdd(this, new FluteRecipeModel(new FluteRecipe()))), "FluteRecipes.FluteRecipeAdd.Title.Label");
        }
        public override void Edit(FluteRecipeModel model)
        {
            // Only the Id is passed, so the edit form loads its own copy of the recipe rather than
            // reusing the list's model.
            WindowsManager.OpenWindow(new EditWindow
                (
                    new FluteRecipeEdit
                    (
                        this,
                        model.Entity.Id
                    )
                ), "FluteRecipes.FluteRecipeEdit.Title.Label");
        }
        public override void Delete(FluteRecipeModel model)
        {
            ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(new ConfirmDeletionDialog() { DataContext = new FluteRecipeDeleteViewModel(this, model) }));//showDialog usa la action di base, che è molto semplice, ovvero un dialog generico, puoi passare una action specializzata come secondo argomento del metodo
        }
        #endregion
    }
}
