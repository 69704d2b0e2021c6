/*
 * Lists one customer's distances and opens dialog windows to add or edit them. Add wraps a new
 * Distance in a model and hands it to the add dialog, which puts it into the father collection
 * only when saved. Edit passes the chosen model to the edit dialog. The dialogs' view models read
 * CustomerId to limit destinations to this customer.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Distances;
using ERP.Database;
using System;
using System.Collections.ObjectModel;

namespace ERP.Core.ViewModels.Distances
{
  public class DistancesInnerEditableListViewModel : BaseInnerEditableListViewModel<DistanceModel, Distance>
  {
    private int _customerId;
    #region > Methods ->
    public override void Add(object param)
    {
      var distance = new Distance();

      var window = new AddWindow(new DistanceAdd(this, new DistanceModel(distance)), false);
      // The window width is fixed at 600 by setting equal minimum and maximum widths.
      window.MinHeight = 130;
      window.MaxWidth = 600;
      window.MinWidth = 600;

      WindowsManager.OpenWindowDialog(window,
                                      Window,
                                      "Entities.Customer.Properties.DistanceAdd.Label");
    }

    /// <summary>
    /// Empty here; DistanceEditViewModel has its own Delete that removes the entity.
    /// </summary>
    public override void Delete(DistanceModel model) { }

    public override void Edit(DistanceModel model)
    {
      var window = new EditWindow(new DistanceEdit(this, model), false);
      window.MinHeight = 130;
      window.MaxWidth = 600;
      window.MinWidth = 600;

      WindowsManager.OpenWindowDialog(window,
                                      Window,
                                      "Entities.Customer.Properties.DistanceEdit.Label");
    }

    public override DistanceModel ModelBuilder(Distance entity)
    {
      return new DistanceModel(entity);
    }
    #endregion

    #region Properties ->
    public int CustomerId
    {
      get => _customerId;
      set
      {
        _customerId = value;
        // Raises a change so bindings follow a new customer; the dialogs read the value each time
        // their destination list is read.
        NotifyPropertyChanged();
      }
    }
    #endregion

    #region > Constructors ->
    public DistancesInnerEditableListViewModel(
      ObservableCollection<Distance> fatherCollection,
      ErpDatabaseContainer dbContext,
      int customerId,
      Action onRowWindowClose = null)

        : base(fatherCollection,
               dbContext)
    {
      CustomerId = customerId;
    }
    #endregion
  }
}
