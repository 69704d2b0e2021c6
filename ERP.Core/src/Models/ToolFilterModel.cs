/*
 * Filter model over a Tool entity, built with a new Tool when none is given, that hands each
 * property change to the base entity-change handler.
 */
using System.ComponentModel;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
  public class ToolFilterModel : BaseFilterModel<Tool, IGenericTable<ITableField>>
  {
    #region Constructors

    public ToolFilterModel(Tool entity = null)
      : base(entity ?? new Tool())
    {
    }

    #endregion Constructors

    public override void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      base.OnEntityPropertyChanged(sender, e);
    }
  }
}
