/*
 * Entity for a lot of a production order row that can have a father lot and child lots. These form
 * a tree through FatherProductionOrderRowLotId, FatherProductionOrderRowLot and
 * ChildrenProductionOrderRowLots. Scalar properties go through BaseEntity's SetProperty, while
 * SplitIndex has its own setter that keeps it at 2 or more. The constructor creates an empty
 * children collection so that children can be added at once.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Collections.ObjectModel;

namespace ERP.Database
{
      public class ProductionOrderRowLot : BaseEntity
      {
          #region Attributes

          private int _id;
          private int _productionOrderRowId;
          private string _lotIdentifier;
          private decimal _productionQuantity;
          private System.DateTime _productionDate;
          /// <summary>
          /// Null marks a lot with no father, which is the root of its tree.
          /// </summary>
          private int? _fatherProductionOrderRowLotId;
          private bool _handledByMES;
          private bool _isDeleted;
          private System.DateTime _createdAt;
          private System.DateTime _updatedAt;

          #endregion Attributes

          #region Properties

          /// <summary>
          /// SplitIndex is never below 2: the field starts at 2 and the setter raises smaller
          /// values. Setting 0, 1 or -4 stores 2, while 5 stays 5.
          /// </summary>
          public int SplitIndex
          {
              get { return _splitIndex; }
              set
              {
                  _splitIndex = value;
                  // The clamp runs before the notification, so listeners read the clamped value.
                  // The notification fires on every set, even when the value is unchanged.
                  if (_splitIndex < 2)
                  {
                      _splitIndex = 2;
                  }
                  NotifyPropertyChanged("SplitIndex");
              }
          }

          /// <summary>
          /// The field is declared after the property, but its initializer runs at construction, so
          /// a new lot reads 2 before any assignment.
          /// </summary>
          private int _splitIndex = 2;

          public override int Id
          {
              get { return _id; }
              set
              {
                  SetProperty(ref _id, value);
              }
          }

          public int ProductionOrderRowId
          {
              get { return _productionOrderRowId; }
              set
              {
                  SetProperty(ref _productionOrderRowId, value);
              }
          }

          public string LotIdentifier
          {
              get { return _lotIdentifier; }
              set
              {
                  SetProperty(ref _lotIdentifier, value);
              }
          }

          public decimal ProductionQuantity
          {
              get { return _productionQuantity; }
              set
              {
                  SetProperty(ref _productionQuantity, value);
              }
          }

          public System.DateTime ProductionDate
          {
              get { return _productionDate; }
              set
              {
                  SetProperty(ref _productionDate, value);
              }
          }

          public int? FatherProductionOrderRowLotId
          {
              get { return _fatherProductionOrderRowLotId; }
              set
              {
                  SetProperty(ref _fatherProductionOrderRowLotId, value);
              }
          }

          public bool HandledByMES
          {
              get { return _handledByMES; }
              set
              {
                  SetProperty(ref _handledByMES, value);
              }
          }

          public override bool IsDeleted
          {
              get { return _isDeleted; }
              set
              {
                  SetProperty(ref _isDeleted, value);
              }
          }

          public override System.DateTime CreatedAt
          {
              get { return _createdAt; }
              set
              {
                  SetProperty(ref _createdAt, value);
              }
          }

          public override System.DateTime UpdatedAt
          {
              get { return _updatedAt; }
              set
              {
                  SetProperty(ref _updatedAt, value);
              }
          }

          // Navigation properties
          public virtual ProductionOrderRow ProductionOrderRow { get; set; }
          /// <summary>
          /// The public setter can replace this collection, so it can be set to null after
          /// construction despite the empty collection the constructor creates.
          /// </summary>
          public virtual ObservableCollection<ProductionOrderRowLot> ChildrenProductionOrderRowLots { get; set; }
          /// <summary>
          /// Nothing in this class keeps this reference, FatherProductionOrderRowLotId and the
          /// father's children collection in step.
          /// </summary>
          public virtual ProductionOrderRowLot FatherProductionOrderRowLot { get; set; }
          #endregion Properties

          #region Constructors

          public ProductionOrderRowLot()
          {
              IsDeleted = false;
              // Starting with an empty collection lets code add child lots to a new lot without a
              // null check.
              ChildrenProductionOrderRowLots = new ObservableCollection<ProductionOrderRowLot>();
          }

          #endregion Constructors
      }
}
