/*
 * Adds a customer price adjustment to a parent list in memory. Saving puts the model's entity into
 * the source list's father collection when it is not already there and raises a change for
 * "ModelsList", without writing to the database. A product categories search list is built on
 * first read, bound to the window, and disposed with this view model.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Database;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.CustomerPriceAdjustments
{
  public class CustomerPriceAdjustmentAddViewModel : BaseAddViewModel<CustomerPriceAdjustmentModel, CustomerPriceAdjustment>
  {
    private ProductCategoriesSearchListViewModel _productCategoriesSearchListViewModel;
    #region > Constructor ->
    public CustomerPriceAdjustmentAddViewModel(
      BaseInnerEditableListViewModel<CustomerPriceAdjustmentModel, CustomerPriceAdjustment> innerEditableListViewModel,
      CustomerPriceAdjustmentModel entityModel)
        : base(innerEditableListViewModel,
               entityModel)
    {
    }
    #endregion

    public ProductCategoriesSearchListViewModel ProductCategoriesSearchListViewModel
    {
      get
      {
        // Created once and reused; disposal sets the field back to null.
        if (_productCategoriesSearchListViewModel == null)
        {
          _productCategoriesSearchListViewModel = new ProductCategoriesSearchListViewModel(Window);
        }

        return _productCategoriesSearchListViewModel;
      }
    }

    #region > Methods ->
    public override async Task<bool> SaveAsync()
    {
      // The check keeps a second save of the same entity from adding it twice.
      if (!SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity))
      {
        SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);
      }

      SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");

      return true;
    }
    #endregion

    #region > Dispose ->
    private bool disposedValue;

    protected override void Dispose(bool disposing)
    {
      base.Dispose(disposing);

      // The base class is disposed on every call, but this flag lets the search list be disposed
      // only once.
      if (!disposedValue)
      {
        if (disposing)
        {
          if(_productCategoriesSearchListViewModel != null)
          {
            _productCategoriesSearchListViewModel.Dispose();
            _productCategoriesSearchListViewModel = null;
          }
        }
        disposedValue = true;
      }
    }
    #endregion
  }
}
