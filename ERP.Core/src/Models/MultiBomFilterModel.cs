/*
 * Holds two optional filter values, a customer id and a product id, on top of the base filter
 * model for MultiBom records, raising a change notification whenever either is set.
 */
using ERP.Database;
using ERP.Domain;
using System.Linq.Expressions;

namespace ERP.Core.Models
{
    public class MultiBomFilterModel : BaseFilterModel<MultiBom, IGenericTable<ITableField>>
    {
        private int? _customerId;
        private int? _productId;
        #region Properties
        public int? CustomerId
        {
            get { return _customerId; }
            set
            {
                _customerId = value;
                NotifyPropertyChanged();
            }
        }

        public int? ProductId
        {
            get { return _productId; }
            set
            {
                _productId = value;
                NotifyPropertyChanged();
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// A null entity is replaced by a new MultiBom; both ids are explicitly reset to null,
        /// which also raises their change notifications.
        /// </summary>
        public MultiBomFilterModel(MultiBom entity = null) : base(entity ?? new MultiBom())
        {
            CustomerId = null;
            ProductId = null;
        }
        #endregion
    }
}
