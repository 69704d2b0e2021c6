/*
 * Deletes a Fefco box expression through the base delete step, then removes its model from the
 * source list's ModelsList.
 */
namespace ERP.Core.ViewModels
{
  using System.Windows;
  using ERP.Core.Interfaces.ViewModels.Lists;
  using ERP.Core.Models;
  using ERP.Core.Properties;
  using ERP.Database;

  public class FefcoBoxExpressionDeleteViewModel : BaseDeleteViewModel<FefcoBoxExpressionModel, FefcoBoxExpression>
  {
    public FefcoBoxExpressionDeleteViewModel(IEditableListViewModel<FefcoBoxExpressionModel, FefcoBoxExpression> editableListViewModel, FefcoBoxExpressionModel model)
      : base(editableListViewModel, model)
    {
    }

    public override void Delete()
    {
      base.Delete();
      // Runs after the base deletion, so the row leaves the list only once that step has returned.
      this.SourceEditableListViewModel.ModelsList.Remove(this.Model);
    }
  }
}
