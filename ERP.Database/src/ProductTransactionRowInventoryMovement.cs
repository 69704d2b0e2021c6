/*
 * Entity for one inventory movement of a product in a deposit. It is tied to a product transaction
 * row and optionally to a series, a fiscal journal and a production order row. The sign of
 * Quantity carries the direction, and IsLoad and IsUnload are derived from it. Five nullable
 * per-unit values hold alternative valuations of the moved units. Scalar properties pass through
 * BaseEntity's SetProperty, while Amount, the two derived flags and the navigation properties do
 * not.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace ERP.Database
{
      public class ProductTransactionRowInventoryMovement : BaseEntity
      {
          #region Attributes

          private int _id;
          private int? _seriesId;
          private int? _fiscalJournalId;
          private int _depositId;
          private int _productId;
          private int _depositTypeId;
          private int _productTransactionRowId;
          private System.DateTime _fiscalDate;
          private int? _productionOrderRowId;
          private bool _isFiscal;
          private bool _isManagement;
          private bool _isDeleted;          
          private System.DateTime _createdAt;
          private System.DateTime _updatedAt;
          private decimal _quantity;          
          /// <summary>
          /// The five per-unit valuation fields are independent nullable values. This class never
          /// computes one from another or from Quantity, so null means not set.
          /// </summary>
          private decimal? _weightedAverageAnnualValuePerUnit;
          private decimal? _weightedAverageMonthlyValuePerUnit;
          private decimal? _dailyLoadAverageValuePerUnit;
          private decimal? _lastPurchaseValuePerUnit;
          private decimal? _averagePurchaseValuePerUnit;
      #endregion Attributes

          #region Properties

          /// <summary>
          /// Computed from Quantity on every read, with no backing field. Quantity 5 gives IsLoad
          /// true and IsUnload false, Quantity -3 gives the reverse, and Quantity 0 makes both
          /// false.
          /// </summary>
          public bool IsLoad => Quantity > decimal.Zero;

          public bool IsUnload => Quantity < decimal.Zero;

          /// <summary>
          /// Amount is a plain auto-property outside SetProperty. This class does not derive it
          /// from Quantity or from any per-unit value.
          /// </summary>
          public decimal Amount { get; set; }

          public override int Id
          {
              get { return _id; }
              set
              {
                  SetProperty(ref _id, value);
              }
          }

          /// <summary>
          /// SeriesId, FiscalJournalId and ProductionOrderRowId are nullable, so a movement may
          /// lack any of them. DepositId, ProductId, DepositTypeId and ProductTransactionRowId are
          /// required ints that default to 0.
          /// </summary>
          public int? SeriesId
          {
              get { return _seriesId; }
              set
              {
                  SetProperty(ref _seriesId, value);
              }
          }

          /// <summary>
          /// Points at a FiscalJournal, the same entity exposed below as the FiscalJournal
          /// navigation property.
          /// </summary>
          public int? FiscalJournalId
          {
              get { return _fiscalJournalId; }
              set
              {
                  SetProperty(ref _fiscalJournalId, value);
              }
          }

          public int DepositId
          {
              get { return _depositId; }
              set
              {
                  SetProperty(ref _depositId, value);
              }
          }

          public int ProductId
          {
              get { return _productId; }
              set
              {
                  SetProperty(ref _productId, value);
              }
          }

          public int DepositTypeId
          {
              get { return _depositTypeId; }
              set
              {
                  SetProperty(ref _depositTypeId, value);
              }
          }

          public int ProductTransactionRowId
          {
              get { return _productTransactionRowId; }
              set
              {
                  SetProperty(ref _productTransactionRowId, value);
              }
          }

          /// <summary>
          /// FiscalDate is stored apart from CreatedAt, so it can differ from the time the row was
          /// created.
          /// </summary>
          public System.DateTime FiscalDate
          {
              get { return _fiscalDate; }
              set
              {
                  SetProperty(ref _fiscalDate, value);
              }
          }

          public int? ProductionOrderRowId
          {
              get { return _productionOrderRowId; }
              set
              {
                  SetProperty(ref _productionOrderRowId, value);
              }
          }

          /// <summary>
          /// IsFiscal and IsManagement are independent flags, and nothing here prevents both or
          /// neither from being set.
          /// </summary>
          public bool IsFiscal
          {
              get { return _isFiscal; }
              set
              {
                  SetProperty(ref _isFiscal, value);
              }
          }

          public bool IsManagement
          {
              get { return _isManagement; }
              set
              {
                  SetProperty(ref _isManagement, value);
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

          /// <summary>
          /// Setting Quantity changes what IsLoad and IsUnload return at their next read, because
          /// both are computed from it.
          /// </summary>
          public decimal Quantity
          {
              get { return _quantity; }
              set
              {
                  SetProperty(ref _quantity, value);
              }
          }
          
          public decimal? WeightedAverageAnnualValuePerUnit
          {
              get { return _weightedAverageAnnualValuePerUnit; }
              set
              {
                  SetProperty(ref _weightedAverageAnnualValuePerUnit, value);
              }
          }

          public decimal? WeightedAverageMonthlyValuePerUnit
          {
              get { return _weightedAverageMonthlyValuePerUnit; }
              set
              {
                  SetProperty(ref _weightedAverageMonthlyValuePerUnit, value);
              }
          }

          public decimal? DailyLoadAverageValuePerUnit
          {
              get { return _dailyLoadAverageValuePerUnit; }
              set
              {
                  SetProperty(ref _dailyLoadAverageValuePerUnit, value);
              }
          }

          public decimal? LastPurchaseValuePerUnit
          {
              get { return _lastPurchaseValuePerUnit; }
              set
              {
                  SetProperty(ref _lastPurchaseValuePerUnit, value);
              }
          }

          public decimal? AveragePurchaseValuePerUnit
          {
              get { return _averagePurchaseValuePerUnit; }
              set
              {
                  SetProperty(ref _averagePurchaseValuePerUnit, value);
              }
          }


          /// <summary>
          /// Each navigation property is an independent auto-property. Assigning one does not
          /// update its matching id, so the caller must keep both in step.
          /// </summary>
          public virtual Series Series { get; set; }
          public virtual FiscalJournal FiscalJournal { get; set; }

          public virtual Deposit Deposit { get; set; }
          public virtual ProductTransactionRow ProductTransactionRow { get; set; }
          public virtual ProductionOrderRow ProductionOrderRow { get; set; }
          /// <summary>
          /// This navigation property pairs with DepositTypeId, a required int, unlike the nullable
          /// deposit type id on ProductTransactionReason.
          /// </summary>
          public virtual ComboBoxItem DepositTypeIdComboBoxItem { get; set; }
          public virtual Product Product { get; set; }
          #endregion Properties

          #region Constructors

          /// <summary>
          /// A new movement starts as not deleted with Quantity 0, so it is neither a load nor an
          /// unload until a quantity is set.
          /// </summary>
          public ProductTransactionRowInventoryMovement()
          {
              IsDeleted = false;
          }

          #endregion Constructors
      }
}
