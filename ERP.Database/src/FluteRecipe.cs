/*
 * Groups the recipe rows for one flute, identified by FluteId. Each FluteRecipeRow refers back
 * through FluteRecipeId and names a product with a per-square-metre quantity.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    public class FluteRecipe : BaseEntity
    {
        /// <summary>
        /// Rows start as an empty ObservableCollection, so a new recipe lists nothing until rows
        /// are added.
        /// </summary>
        public FluteRecipe()
        {
            IsDeleted = false;
            FluteRecipeRows = new ObservableCollection<FluteRecipeRow>();
        }

        #region Properties
        private int _id;
        public override int Id
        {
            get { return _id; }
            set { SetProperty(ref _id, value); }
        }

        /// <summary>
        /// Nothing here keeps one recipe per flute, so two recipes may carry the same FluteId.
        /// </summary>
        private int _fluteId;
        public int FluteId
        {
            get { return _fluteId; }
            set { SetProperty(ref _fluteId, value); }
        }

        private bool _isDeleted;
        public override bool IsDeleted
        {
            get { return _isDeleted; }
            set { SetProperty(ref _isDeleted, value); }
        }

        private DateTime _createdAt;
        public override DateTime CreatedAt
        {
            get { return _createdAt; }
            set { SetProperty(ref _createdAt, value); }
        }

        private DateTime _updatedAt;
        public override DateTime UpdatedAt
        {
            get { return _updatedAt; }
            set { SetProperty(ref _updatedAt, value); }
        }
        #endregion
        #region Navigation Properties

        public virtual FluteDefinition FluteDefinition { get; set; }
        public virtual ObservableCollection<FluteRecipeRow> FluteRecipeRows { get; set; }

        #endregion
    }
}
