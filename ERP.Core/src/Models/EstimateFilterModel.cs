/*
 * Filter model over an Estimate entity that adds three nullable ids, each raising a change
 * notification through NotifyPropertyChanged when set. The constructor supplies a fresh Estimate
 * when none is given and sets two of the ids to null, which also raises their notifications;
 * CustomerId keeps its default of null.
 */
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
  public class EstimateFilterModel : BaseFilterModel<Estimate, IGenericTable<ITableField>>
  {
    private int? _quoteManagementId;
    private int? _bomId;
    private int? _customerId;

    #region Fields

    public int? QuoteManagementId
    {
      get { return _quoteManagementId; }
      set
      {
        _quoteManagementId = value;
        NotifyPropertyChanged("QuoteManagementId");
      }
    }

    public int? BomId
    {
      get { return _bomId; }
      set
      {
        _bomId = value;
        NotifyPropertyChanged("BomId");
      }
    }
    public int? CustomerId
    {
      get { return _customerId; }
      set
      {
        _customerId = value;
        NotifyPropertyChanged("CustomerId");
      }
    }


    #endregion Fields

    #region Constructors

    public EstimateFilterModel(Estimate entity = null)
      : base(entity ?? new Estimate())
    {
      QuoteManagementId = null;
      BomId = null;
    }

    #endregion Constructors
  }
}
