/*
 * Converts payment methods between the domain entity and the exchange model, and resolves a
 * received method to a database id. Decode and Encode copy the code, external code, description
 * and two discounts. GetId looks the method up by code and inserts a new one when none exists.
 */
using System.Linq;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Serialization.MelsaNex.ObjectModels;

namespace ERP.Serialization.MelsaNex.Parsers
{
	public class PaymentMethodMelsaNexParser : BaseMelsaNexParser
	{
		/// <summary>
		/// Returns null for a null model. The default flags and bank information items are not
		/// carried over, so a decoded method reaches GetId without them.
		/// </summary>
		public static PaymentMethod Decode(PaymentMethodObjectModel paymentMethodObjectModel)
		{
			if (paymentMethodObjectModel == null)
				return null;

			PaymentMethod paymentMethod = new PaymentMethod
			{
				Code = paymentMethodObjectModel.code,
                ExternalCode = paymentMethodObjectModel.externalCode,
				Description = paymentMethodObjectModel.description,
                Discount1 = paymentMethodObjectModel.discount1,
                Discount2 = paymentMethodObjectModel.discount2,
            };

			return paymentMethod;
		}

        public static PaymentMethodObjectModel Encode(PaymentMethod entity)
        {
            if (entity == null)
                return null;

            PaymentMethodObjectModel paymentMethod = new PaymentMethodObjectModel
            {
                code = entity.Code,
                externalCode = entity.ExternalCode,
                description = entity.Description,
                discount1 = entity.Discount1,
                discount2 = entity.Discount2
            };

            return paymentMethod;
        }

        /// <summary>
        /// Works on the caller's context; a null method gives 0.
        /// </summary>
        public static int GetId(PaymentMethod receivedPaymentMethod, ErpDatabaseContainer dbContext)
        {
            if (receivedPaymentMethod == null)
                return 0;

            // The lookup is by Code among non-deleted records; a method that is found is returned
            // as it is, and none of its fields are updated.
            int primaryKeyValue = dbContext.PaymentMethods
                .Where(x => x.Code == receivedPaymentMethod.Code && !x.IsDeleted)
                .Select(x => x.Id)
                .FirstOrDefault();

            if (!MathExtensions.IsNullOrZero(primaryKeyValue))
                return primaryKeyValue;

            // A new method copies all received fields, including the customer and supplier default
            // flags.
            PaymentMethod paymentMethod = new PaymentMethod();
            paymentMethod.Code = receivedPaymentMethod.Code;
            paymentMethod.ExternalCode = receivedPaymentMethod.ExternalCode;
            paymentMethod.Description = receivedPaymentMethod.Description;
            paymentMethod.Discount1 = receivedPaymentMethod.Discount1;
            paymentMethod.Discount2 = receivedPaymentMethod.Discount2;
            paymentMethod.IsCustomerDefault = receivedPaymentMethod.IsCustomerDefault;
            paymentMethod.IsSupplierDefault = receivedPaymentMethod.IsSupplierDefault;

            // Each bank information item is matched by name and combo box description, and only
            // when it is supplied; no match stores 0.
            if (receivedPaymentMethod.PrintedCustomerBankInformationsIdComboBoxItem != null)
            {
                paymentMethod.PrintedCustomerBankInformationsId = dbContext.ComboBoxItems
                          .Where(x => x.Name == receivedPaymentMethod.PrintedCustomerBankInformationsIdComboBoxItem.Name && !x.IsDeleted && x.ComboBox.Description == receivedPaymentMethod.PrintedCustomerBankInformationsIdComboBoxItem.ComboBox.Description)
                          .Select(x => x.Id)
                          .FirstOrDefault();
            }

            if (receivedPaymentMethod.PrintedSupplierBankInformationsIdComboBoxItem != null)
            {
                paymentMethod.PrintedSupplierBankInformationsId = dbContext.ComboBoxItems
                          .Where(x => x.Name == receivedPaymentMethod.PrintedSupplierBankInformationsIdComboBoxItem.Name && !x.IsDeleted && x.ComboBox.Description == receivedPaymentMethod.PrintedSupplierBankInformationsIdComboBoxItem.ComboBox.Description)
                          .Select(x => x.Id)
                          .FirstOrDefault();
            }

            // SaveChanges runs at once to obtain the generated Id. On a shared context it also
            // commits anything else that context is tracking at that moment.
            dbContext.PaymentMethods.Add(paymentMethod);
            dbContext.SaveChanges();

            return paymentMethod.Id;
        }
	}
}
