/*
 * Converts customer destinations between the MelsaNex object model and domain entities, and
 * resolves them to database ids. Decode and Encode copy the destination fields, pass city, pallet
 * service and transport area to their own parsers, and wrap the destination in a
 * CustomerDestination that carries the default flag. GetId finds a non-deleted destination by
 * code. Failing that, it builds a new one with resolved related ids and saves it together with a
 * customer link. The Destination overloads wrap their argument and forward to the
 * CustomerDestination ones.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Serialization.MelsaNex.ObjectModels;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Serialization.MelsaNex.Parsers
{
	public class DestinationMelsaNexParser : BaseMelsaNexParser
	{
		public static CustomerDestination Decode(DestinationObjectModel DestinationObjectModel)
		{
			if (DestinationObjectModel == null) return null;

			// Decode builds a bare Destination and returns it inside a CustomerDestination, so
			// callers read the fields through its Destination property. No ids are set here.
			var entity = new Destination
			{
				Code = DestinationObjectModel.code,
				ExternalCode = DestinationObjectModel.externalCode,
				Name1 = DestinationObjectModel.name1,
				Name2 = DestinationObjectModel.name2,
				Name3 = DestinationObjectModel.name3,
				Cap = DestinationObjectModel.cap,
				Address = DestinationObjectModel.address,
				City = CityMelsaNexParser.Decode(DestinationObjectModel.city),
				PalletServiceIdComboBoxItem = ComboBoxItemMelsaNexParser.Decode(DestinationObjectModel.palletService),
				PalletServiceFallBacksToDefault = DestinationObjectModel.palletServiceFallBacksToDefault,
				TransportArea = TransportAreaMelsaNexParser.Decode(DestinationObjectModel.transportArea),
			};

			var result = new CustomerDestination
			{
				Destination = entity,
				IsDefault = DestinationObjectModel.isDefault
			};
			return result;
		}


		public static DestinationObjectModel Encode(Destination entity)
		{
			if (entity == null) return null;
			// Wrapping leaves IsDefault at its type's default, so the encoded flag does not come
			// from the caller.
			return Encode(new CustomerDestination { Destination = entity });
		}
		public static DestinationObjectModel Encode(CustomerDestination entity)
		{
			if (entity == null) return null;

			var result = new DestinationObjectModel()
			{
				isDefault = entity.IsDefault,

				code = entity.Destination.Code,
				externalCode = entity.Destination.ExternalCode,
				name1 = entity.Destination.Name1,
				name2 = entity.Destination.Name2,
				name3 = entity.Destination.Name3,
				cap = entity.Destination.Cap,
				address = entity.Destination.Address,
				city = CityMelsaNexParser.Encode(entity.Destination.City),
				palletService = ComboBoxItemMelsaNexParser.Encode(entity.Destination.PalletServiceIdComboBoxItem),
				palletServiceFallBacksToDefault = entity.Destination.PalletServiceFallBacksToDefault.GetValueOrDefault(),
				transportArea = TransportAreaMelsaNexParser.Encode(entity.Destination.TransportArea),
			};
			return result;
		}

		public static int GetId(Customer customer, Destination receivedDestination, ErpDatabaseContainer dbContext)
		{
			if (receivedDestination == null) return 0;
			return GetId(customer, new CustomerDestination { Destination = receivedDestination }, dbContext);
		}
		public static int GetId(Customer customer, CustomerDestination receivedCustomerDestination, ErpDatabaseContainer dbContext)
		{
			if (receivedCustomerDestination == null) return 0;

			// Only Code is matched among non-deleted rows. When a destination with that code
			// exists, its id is returned as it is, with no customer link added and no fields
			// updated.
			var result = dbContext.Destinations.Where(x => x.Code == receivedCustomerDestination.Destination.Code
				&& x.IsDeleted == false)
				.Select(x => x.Id)
				.FirstOrDefault();

			if (result.IsNullOrZero() == false) return result;


			var destinationEntity = new Destination();

			destinationEntity.Code = receivedCustomerDestination.Destination.Code;
			destinationEntity.ExternalCode = receivedCustomerDestination.Destination.ExternalCode;
			destinationEntity.Name1 = receivedCustomerDestination.Destination.Name1;
			destinationEntity.Name2 = receivedCustomerDestination.Destination.Name2;
			destinationEntity.Name3 = receivedCustomerDestination.Destination.Name3;
			destinationEntity.Cap = receivedCustomerDestination.Destination.Cap;
			destinationEntity.Address = receivedCustomerDestination.Destination.Address;
			// Each related reference is resolved through its own parser before the destination is
			// stored. City uses GetId, while pallet service and transport area use TryGetId, so
			// those two ids are nullable.
			destinationEntity.CityId = CityMelsaNexParser.GetId(receivedCustomerDestination.Destination.City, dbContext);
			destinationEntity.PalletServiceId = ComboBoxItemMelsaNexParser.TryGetId(receivedCustomerDestination.Destination.PalletServiceIdComboBoxItem, dbContext);
			destinationEntity.PalletServiceFallBacksToDefault = receivedCustomerDestination.Destination.PalletServiceFallBacksToDefault;
			destinationEntity.TransportAreaId = TransportAreaMelsaNexParser.TryGetId(receivedCustomerDestination.Destination.TransportArea, dbContext);


			var customerDestinationEntity = new CustomerDestination();
			// The customer id comes from CustomerMelsaNexParser.GetId. The new destination reaches
			// the context only through this link row, which is what gets added below.
			customerDestinationEntity.CustomerId = CustomerMelsaNexParser.GetId(customer, dbContext,true);
			customerDestinationEntity.Destination = destinationEntity;

			customerDestinationEntity.IsDefault = receivedCustomerDestination.IsDefault;


			dbContext.CustomersDestinations.Add(customerDestinationEntity);
			dbContext.SaveChanges();
			// The destination's Id is returned, not the link's, and it is read after SaveChanges.
			return destinationEntity.Id;
		}

		public static int? TryGetId(Customer customer, CustomerDestination receivedCustomerDestination, ErpDatabaseContainer dbContext)
		{
			// Unlike GetId, this overload needs both customer and destination to be non-null. A
			// null in either, or a zero id, yields null.
			if (customer == null) return null;
			if (receivedCustomerDestination == null) return null;

			var result = GetId(customer, receivedCustomerDestination, dbContext);

			if (result.IsNullOrZero()) return null;
			return result;
		}
		/// <summary>
		/// Same checks as the CustomerDestination overload, going through the Destination GetId,
		/// which wraps the destination before forwarding.
		/// </summary>
		public static int? TryGetId(Customer customer, Destination receivedDestination, ErpDatabaseContainer dbContext)
		{
			if (customer == null) return null;
			if (receivedDestination == null) return null;

			var result = GetId(customer, receivedDestination, dbContext);

			if (result.IsNullOrZero()) return null;
			return result;
		}
	}
}
