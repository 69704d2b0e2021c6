/*
 * Seven boolean permission flags with setters, plus SetPermissions to assign all of them in one
 * call.
 */
namespace ERP.Domain.Interfaces
{
	public interface ISensibleMenuItem
	{
		bool CanAddPermission { get; set; }
		bool CanEditPermission { get; set; }
		bool CanViewPermission { get; set; }
		bool CanExportExcelPermission { get; set; }
		bool CanExportCrystalPermission { get; set; }
		bool CanDuplicatePermission { get; set; }
		bool CanDeletePermission { get; set; }

		/// <summary>
		/// Parameter order differs from property order: edit comes before add, so positional calls
		/// must follow this signature.
		/// </summary>
		void SetPermissions(bool canEditPermission, bool canAddPermission, bool canViewPermission, bool canExportExcelPermission, bool canExportCrystalPermission, bool canDuplicatePermission, bool canDeletePermission);
	}
}
