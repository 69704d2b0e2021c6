/*
 * Warns when a purchase order row's SupplierCertificationId and its entity's CertificationId are
 * both set but differ, adding a failure message that names the description of the certification
 * matching SupplierCertificationId.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;
using System.Linq;

namespace ERP.Core.Models
{
	public class PurchaseOrderRowWarningValidator : AbstractValidator<BaseModel<PurchaseOrderRow, IGenericTable<ITableField>>>
	{
		public PurchaseOrderRowWarningValidator()
		{
			this.RuleFor(purchaseOrderRowModel => purchaseOrderRowModel as PurchaseOrderRowModel)
				.Custom((purchaseOrderRowModel, context) =>
				{
					// Comparison only runs when both ids pass IsNullOrZero as set.
					if (!purchaseOrderRowModel.SupplierCertificationId.IsNullOrZero() && !purchaseOrderRowModel.Entity.CertificationId.IsNullOrZero())
					{
						if (purchaseOrderRowModel.SupplierCertificationId != purchaseOrderRowModel.Entity.CertificationId)
						{
							// The database is opened only for a mismatch, and the using block
							// disposes the connection right after the single lookup.
							using (ErpDatabaseContainer databaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
							{
								// First throws if no certification has this id.
								Certification certification = databaseContainer.Certifications.Where(x => x.Id == purchaseOrderRowModel.SupplierCertificationId).First();
								context.AddFailure(Properties.Resources.Validator_ValidationRules_Custom_PurchaseOrderRows_DifferentCertifications + " (" + certification.Description + ")");
							}
						}
					}
				});
		}
	}
}
