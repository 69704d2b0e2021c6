/*
 * Maps delivery modes between DeliveryMode and its object model, and resolves a received mode to a
 * database id. The priority travels as a combo-box item through ComboBoxItemMelsaNexParser. GetId
 * looks the mode up by Code among rows not marked deleted. If none is found, it inserts one, with
 * the priority resolved to an id.
 */
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;
using System.Linq;

namespace ERP.Serialization.MelsaNex.Parsers
{
    using ERP.Database;
    using ERP.Domain;
    using ERP.Serialization.MelsaNex.ObjectModels;

    public class DeliveryModeMelsaNexParser : BaseMelsaNexParser
    {
        /// <summary>
        /// Decode
        /// </summary>
        /// <param name="DeliveryModeObjectModel"></param>
        /// <returns></returns>
        public static DeliveryMode Decode(
            ERP.Serialization.MelsaNex.ObjectModels.DeliveryModeObjectModel DeliveryModeObjectModel)
        {
            if (DeliveryModeObjectModel == null)
            { return null; }

            // The model's priority field becomes PriorityIdComboBoxItem on the entity. IsDeleted
            // and Id are not mapped.
            return new DeliveryMode()

                    {
                        Code = DeliveryModeObjectModel.code,
                        Description = DeliveryModeObjectModel.description,
                        IsDefault = DeliveryModeObjectModel.isDefault,
                        IsBlocking = DeliveryModeObjectModel.isBlocking,
                        PriorityIdComboBoxItem = ComboBoxItemMelsaNexParser.Decode(DeliveryModeObjectModel.priority)
                    
                    };
        }

        /// <summary>
        /// Encode
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public static ERP.Serialization.MelsaNex.ObjectModels.DeliveryModeObjectModel Encode(DeliveryMode entity)
        {
            if (entity == null)
            { return null; }

            return new ERP.Serialization.MelsaNex.ObjectModels.DeliveryModeObjectModel()
            {
                code = entity.Code,
                description = entity.Description,
                isDefault = entity.IsDefault,
                isBlocking = entity.IsBlocking,
                priority = ComboBoxItemMelsaNexParser.Encode(entity.PriorityIdComboBoxItem)
            };
        }

        /// <summary>
        /// Two received modes with the same Code resolve to the same row. The received Description,
        /// IsDefault, IsBlocking and priority are used only when a new row is inserted, never to
        /// update an existing one.
        /// </summary>
        public static int GetId(DeliveryMode receivedDeliveryMode, ErpDatabaseContainer dbContext)
        {
            if (receivedDeliveryMode == null)
            { return 0; }

            // Only rows not marked deleted and with an equal Code match; FirstOrDefault yields 0
            // when none does.
            var result = dbContext.DeliveryModes.Where
                (
                x => x.Code == receivedDeliveryMode.Code && !x.IsDeleted
                ).Select(x => x.Id).FirstOrDefault();

            // An id that IsNullOrZero does not flag is returned as is, without writing anything.
            if (!result.IsNullOrZero())
            { return result; }

            DeliveryMode newDeliveryMode = new DeliveryMode();
            newDeliveryMode.Code = receivedDeliveryMode.Code;
            newDeliveryMode.Description = receivedDeliveryMode.Description;
            newDeliveryMode.IsDefault = receivedDeliveryMode.IsDefault;
            newDeliveryMode.IsBlocking = receivedDeliveryMode.IsBlocking;
            // The priority is resolved before the mode is added, and
            // ComboBoxItemMelsaNexParser.GetId receives the same context.
            newDeliveryMode.PriorityId = ComboBoxItemMelsaNexParser.GetId(receivedDeliveryMode.PriorityIdComboBoxItem, dbContext);
            dbContext.DeliveryModes.Add(newDeliveryMode);
            // The save commits at once, and the new Id is read from the entity afterwards.
            dbContext.SaveChanges();

            return newDeliveryMode.Id;

        }

    }
}
