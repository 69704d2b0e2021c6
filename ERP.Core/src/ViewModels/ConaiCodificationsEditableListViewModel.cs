using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ConaiCodifications;
using ERP.Core.ViewModels.ConaiCodifications;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using ERP.Domain.Interfaces.Sorter;
using System.Collections.Generic;
using System.Windows;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Class that represents the view model for the ConaiCodifications Editable List.
    /// </summary>
    public class ConaiCodificationsEditableListViewModel : BaseEditableListViewModel<ConaiCodificationModel, ConaiCodification>
    {
        #region Instance

        /// <summary>
        /// Public constructor that initializes a new instance of the ConaiCodificationsEditableListViewModel class.
        /// </summary>
        /// <param name="shouldPaginate">Whether the list should be paginated.</param>
        public ConaiCodificationsEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            FilterViewModel = new ConaiCodificationsFilterViewModel(() => Filter());

            //INITIALIZE METHOD 
            //You must define the query builder with alls the data that you need on edit list view. 
            //If you need filters you need personalize 'Filter' method and filtered collection of 'Where' clausule
            IQueryBuilder<ConaiCodification> queryBuilder = new QueryBuilder<ConaiCodification>(this.DbContext.ConaiCodifications);
            // An always-true default condition, so every codification is listed when no filter is
            // set.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            //Also, you must add all fields you need to sort.
            List<SortableField<ConaiCodification>> sortableFields = new List<SortableField<ConaiCodification>>
            {
                new SortableField<ConaiCodification>(entity => entity.Code, 0, 0),
                new SortableField<ConaiCodification>(entity => entity.Description, 1, 0),
                new SortableField<ConaiCodification>(entity => entity.IsDefault.ToString(), 0, 0)
            };
            // IsDefault is sorted through its text form, so false comes before true.
            ISorter<ConaiCodification> sorter = new Sorter<ConaiCodification>(sortableFields);

            // Pages hold 15 rows; the paginator must exist before BuildListAsync is called below.
            Paginator = new Paginator<ConaiCodification>(queryBuilder, 15, sorter: sorter);

            this.BuildListAsync(ModelBuilder);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Public method to models from entities.
        /// </summary>
        /// <param name="entity">Object that represents the entities that you want to transform.</param>
        /// <returns>Model to show on Edit List View</returns>
        public override ConaiCodificationModel ModelBuilder(ConaiCodification entity)
        {
            return new ConaiCodificationModel(entity);
        }

        /// <summary>
        /// Public method that changes to UserControl of Add an entity
        /// </summary>
        /// <param name="param">This parameter is null</param>
        public override void Add(object param)
        {
            WindowsManager.OpenWindow(new AddWindow(new ConaiCodificationAdd(this, new ConaiCodificationModel(new ConaiCodification()))), "ConaiCodifications.ConaiCodificationAdd.Title.Text");
        }

        /// <summary>
        /// Public method that changes to UserControl of Edit an entity
        /// </summary>
        /// <param name="model">Model for send id to the next edit View</param>
        public override void Edit(ConaiCodificationModel model)
        {
            // Only the Id is passed; the edit view model reloads the record in its own context.
            WindowsManager.OpenWindow(new EditWindow(new ConaiCodificationEdit(this, model.Entity.Id)), "ConaiCodifications.ConaiCodificationEdit.Title.Text");
        }

        /// <summary>
        /// Public method that deletes an entity
        /// </summary>
        /// <param name="model">Model that contains entity to delete</param>
        public override void Delete(ConaiCodificationModel model)
        {
        }

        #endregion
    }
}
