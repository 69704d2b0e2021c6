/*
 * View item for a calculation parameter, holding an Id, a Description and its value items. The
 * constructor starts the value collection empty, so a new item does not begin with a null
 * collection, though the public virtual setter can replace it.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;

namespace ERP.Database.Views
{
    [Serializable]
    public class BctCalculationParamItem : BaseViewItem
    {

        #region Constructors

        public BctCalculationParamItem() : base() =>
            BctCalculationParamValueItems = new ObservableCollection<BctCalculationParamValueItem>();

        #endregion

        #region Properties

        /// <summary>
        /// These setters only store the value and raise no PropertyChanged; within this item, only
        /// the inherited IsSelected notifies listeners.
        /// </summary>
        private int _id;
        public override int Id { get => _id; set => _id = value; }

        private string _description;
        public string Description { get => _description; set => _description = value; }

        public virtual ObservableCollection<BctCalculationParamValueItem> BctCalculationParamValueItems
        {
            get;
            set;
        }

        #endregion
    }
}
