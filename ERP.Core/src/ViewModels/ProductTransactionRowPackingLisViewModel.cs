/*
 * Holds the packing list lines of one product transaction row for editing, and removes a line both
 * from the row's collection and, when the Entity Framework context tracks it, from the context's
 * set. The parent row and the shared context come in through the constructor, and Delete needs
 * both to be set because it goes through FatherEntity and DbContext.
 */
using ERP.Database;
using System.Data.Entity;
using ERP.Core.ViewModels.Base;

namespace ERP.Core.ViewModels
{
    public class ProductTransactionRowPackingLisViewModel : BaseViewModel
    {
        #region Commands

        #region Delete

        private Interfaces.DelegateCommand _deleteCommand;

        public Interfaces.DelegateCommand DeleteCommand
        {
            get
            {
                if (_deleteCommand == null)
                {
                    // The command parameter is cast with as, so a parameter of any other type
                    // reaches Delete as null and nothing is removed.
                    _deleteCommand = new Interfaces.DelegateCommand(param => this.Delete(param as ProductTransactionRowPackingList));
                }

                return _deleteCommand;
            }
        }

        #endregion

        #endregion

        #region Properties

        private ProductTransactionRow _fatherEntity;
        public ProductTransactionRow FatherEntity
        {
            get
            {
                return this._fatherEntity;
            }
            set
            {
                this._fatherEntity = value; NotifyPropertyChanged(nameof(FatherEntity));
            }
        }

        private int _decimalsNumber;
        public int DecimalsNumber
        {
            get
            {
                return _decimalsNumber;
            }
            set
            {
                _decimalsNumber = value;
                NotifyPropertyChanged(nameof(DecimalsNumber));
            }
        }

        #endregion

        #region Constructors

        public ProductTransactionRowPackingLisViewModel(ProductTransactionRow fatherEntity, ErpDatabaseContainer dbContext) : base(true)
        {
            this.FatherEntity = fatherEntity;
            this.DbContext = dbContext;
        }

        #endregion

        #region Methods

        public void Delete(ProductTransactionRowPackingList entity)
        {
            if (entity != null)
            {
                this.FatherEntity.ProductTransactionRowPackingLists.Remove(entity);
                // Removing the line from the navigation collection only breaks its link to the
                // parent, while removing it from the DbSet marks it for deletion. A line the
                // context does not track is skipped here, because DbSet.Remove throws for a
                // detached entity.
                if (this.DbContext.Entry(entity).State != EntityState.Detached)
                {
                    this.DbContext.ProductTransactionRowPackingLists.Remove(entity);
                }
            }
        }
        #endregion
    }
}
