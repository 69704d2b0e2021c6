/*
 * Keeps a BOM's linked productions in step with the entity collection passed in: Add opens a BOM
 * search and appends the chosen BOM as a new link, and Delete removes a link from that collection
 * and, when tracked, from the database context. Entities are wrapped as LinkedProductionModel
 * through ModelBuilder, and each change raises a ModelsList notification so the view reads the
 * list again.
 */
using ERP.Core.Models;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using ERP.Core.ViewModels.BomsViews;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.ViewModels.LinkedProductions
{
    public class LinkedProductionsInnerEditableListViewModel : BaseInnerEditableListViewModel<LinkedProductionModel, LinkedProduction>
    {
        public BomModel BomModel { get; set; }
        public LinkedProductionsInnerEditableListViewModel(ObservableCollection<LinkedProduction> fatherCollection, ErpDatabaseContainer dbContext, BomModel bomModel) : base(fatherCollection, dbContext)
        {
            BomModel = bomModel;
        }
        /// <summary>
        /// Awaits the user's pick from a BOM search whose filters depend on the links already
        /// present and on the parent BOM's customer.
        /// </summary>
        public override async void Add(object param)
        {
            using (var bomsSearchListViewModel = new BomsDynaSearchListViewModel(null))
                

            {
                // Soft-deleted links are left out here, so a BOM whose link was marked IsDeleted
                // can be picked again.
                var selectedRowIds = FatherCollection.Where(x => !x.IsDeleted).Select(x => x.LinkedBomId).ToList();
                bomsSearchListViewModel.DefaultWhereExpressions.Add(x => !selectedRowIds.Contains(x.Id));
                // Only BOMs of the same customer as the parent BOM, or BOMs flagged IsGeneric, are
                // offered.
                bomsSearchListViewModel.DefaultWhereExpressions.Add(x => x.CustomerId == BomModel.Entity.CustomerId || x.IsGeneric);
                var bomId = await bomsSearchListViewModel.SelectItem();
                // A null or zero id from the search adds nothing.
                if (!MathExtensions.IsNullOrZero(bomId))
                {
                    // A new link starts with a ratio of 1 to the chosen BOM.
                    var linkedProduction = new LinkedProduction
                    {
                        LinkedBomId = bomId,
                        Ratio = 1
                    };
                    FatherCollection.Add(linkedProduction);
                    NotifyPropertyChanged(nameof(ModelsList));
                }
            }


             
        }
        public override void Delete(LinkedProductionModel model)
        {
            FatherCollection.Remove(model.Entity);
            // Only an entity the context tracks is removed from the LinkedProductions set; a
            // Detached one has no database row to delete, so dropping it from the collection is
            // enough.
            if (DbContext.Entry(model.Entity).State != System.Data.Entity.EntityState.Detached)
            {
                DbContext.LinkedProductions.Remove(model.Entity);
            }
            NotifyPropertyChanged(nameof(ModelsList));
        }
        public override void Edit(LinkedProductionModel model)
        {

        }

        #region IDisposable Support
        private bool disposedValue = false; // To detect redundant calls

        /// <summary>
        /// Base disposal runs first; the flag only records that this override has run.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        
        #endregion
        public override LinkedProductionModel ModelBuilder(LinkedProduction entity)
        {
            return new LinkedProductionModel(entity);
        }
    }
}
