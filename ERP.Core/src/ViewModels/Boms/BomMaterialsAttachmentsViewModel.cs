using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.ViewModels.Boms
{
	/// <summary>
	/// The attachments of the products a bill of materials uses as materials in its live routing
	/// steps, read once at construction (as the notes summary of a bill).
	/// </summary>
	public class BomMaterialsAttachmentsViewModel : BaseViewModel
	{
		public BomModel BomModel { get; }

		public ObservableCollection<Attachment> MaterialsAttachments { get; }

		public BomMaterialsAttachmentsViewModel(BomModel bomModel) : base(true)
		{
			BomModel = bomModel;
			var productIds = bomModel.Entity.BomComponents
				.Where(x => !x.IsDeleted && x.BomRouting != null && !x.BomRouting.IsDeleted)
				.SelectMany(x => x.BomRouting.BomRoutingMaterials)
				.Where(x => !x.IsDeleted && x.ProductId != 0)
				.Select(x => x.ProductId).Distinct().ToList();
			var productEntityName = nameof(Product);
			MaterialsAttachments = new ObservableCollection<Attachment>(DbContext.Attachments.Include(x => x.AttachmentType).AsNoTracking()
				.Where(x => !x.IsDeleted && x.AttachmentType.EntityName == productEntityName && productIds.Contains(x.TableRecordId))
				.OrderBy(x => x.TableRecordId).ThenBy(x => x.Name).ToList());
		}

		protected override void OnCurrentCulturePropertyChangedEventHandler(object target, System.ComponentModel.PropertyChangedEventArgs args)
		{
		}
	}
}
