/*
 * Deletes an additional field definition through the base delete logic and then refreshes the
 * source list, when one is set, so the removed entry disappears from it.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
	public class AdditionalFieldDefinitionsDeleteViewModel : BaseDeleteViewModel<AdditionalFieldDefinitionModel, AdditionalFieldDefinition>
	{
		public AdditionalFieldDefinitionsDeleteViewModel(
			AdditionalFieldDefinitionModel model) : base(model)
		{
		}

		public override void Delete()
		{
			base.Delete();
			SourceEditableListViewModel?.Filter();
		}
	}
}
