/*
 * Manages the editable list of calculation parameter values held in a collection owned by the
 * parent. Rows are added to and removed from that collection, and a ModelsList change notification
 * is raised after each change so that bound views read the list again.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Database;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class BctCalculationParamValuesInnerEditableListViewModel : BaseInnerEditableListViewModel<BctCalculationParamValueModel, BctCalculationParamValue>
    {
        #region Constructors

        public BctCalculationParamValuesInnerEditableListViewModel(ObservableCollection<BctCalculationParamValue> fatherCollection, ErpDatabaseContainer dbContext)
            : base(fatherCollection, dbContext)
        {
        }

        #endregion Constructors

        #region Public Methods

        public override BctCalculationParamValueModel ModelBuilder(BctCalculationParamValue entity)
        {
            return new BctCalculationParamValueModel(entity);
        }

        /// <summary>
        /// Appends a blank entity to the parent collection, then raises ModelsList so the view
        /// re-reads the list and shows the new row.
        /// </summary>
        public override void Add(object param)
        {
            var BctCalculationParamValue = new BctCalculationParamValue();
            var BctCalculationParamValueModel = new BctCalculationParamValueModel(BctCalculationParamValue);
            this.FatherCollection.Add(BctCalculationParamValue);
            NotifyPropertyChanged(nameof(ModelsList));
        }

        public override void Edit(BctCalculationParamValueModel model)
        {
        }

        public override void Delete(BctCalculationParamValueModel model)
        {
            FatherCollection.Remove(model.Entity);

            // Entities flagged IsNew are only dropped from the collection. Any other entity is
            // also removed from the context's set, so its row is deleted from the database when
            // the context is saved.
            if (!model.Entity.IsNew)
            {
                DbContext.Set<BctCalculationParamValue>().Remove(model.Entity);
            }

            NotifyPropertyChanged(nameof(ModelsList));
        }

        #endregion Public Methods
    }
}
