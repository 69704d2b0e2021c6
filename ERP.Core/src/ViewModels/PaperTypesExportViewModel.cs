using System.Collections.ObjectModel;

using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.Components.Paginator;

using Resources = ERP.Core.Properties.Resources;

namespace ERP.Core.ViewModels
{
	/// <summary>
	/// Represents the view model for the paper types export.
	/// </summary>
	public class PaperTypesExportViewModel : DynaExportViewModel<PaperTypeModel, PaperType>
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the PaperTypesExportViewModel class.
		/// </summary>
		/// <param name="paginator">Paginator for actual query.</param>
		public PaperTypesExportViewModel(Paginator<PaperType> paginator) : base(paginator)
		{
			// Runs during construction, so the user's chosen export fields are in place when the
			// view model is first used.
			LoadUserDynaExportableFields();
		}

		#endregion Constructors

		#region Methods

		#region Public

		/// <param name="entity">PaperType entity to build the model.</param>
		public override PaperTypeModel ModelBuilder(PaperType entity = null)
			=> new PaperTypeModel(entity);

		/// <summary>
		/// Load the fields that will be exported.
		/// </summary>
		public override void LoadExportableFields()
		{
			// Whatever the base sets is then replaced by the fixed list below.
			base.LoadExportableFields();

			// The last number in each field sets its column order, from 0 to 5.
			ExportableFields = new ObservableCollection<DynaExportableField<PaperType, PaperTypeModel>>()
			{
				new DynaExportableField<PaperType,PaperTypeModel>(Resources.Entities_Default_Properties_Code_Label, x => x.Entity.Code, 0),
				new DynaExportableField<PaperType,PaperTypeModel>(Resources.Entities_Default_Properties_Description_Label, x => x.Entity.Description, 1),
				new DynaExportableField<PaperType, PaperTypeModel>(Resources.Entities_PaperType_Properties_Grammage_Label,x => x.Entity.Grammage,2),
				new DynaExportableField<PaperType, PaperTypeModel>(Resources.Entities_PaperType_Properties_ActualGrammage_Label,x => x.Entity.ActualGrammage,3),
				new DynaExportableField<PaperType, PaperTypeModel>(string.Format(Resources.Entities_PaperType_Properties_Sct_Label, AppSettings.GetValue("ManufacturingInformations.ShouldUseSCTOnPaperTypes")),x => x.Entity.Sct,4),
				new DynaExportableField<PaperType,PaperTypeModel>(Resources.Entities_PaperTypes_Properties_Color_Label, x => x.ColorString, 5)
			};
		}
		#endregion Public
		#endregion Methods
	}
}
