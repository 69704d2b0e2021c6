/*
 * Converts pallet types between the MelsaNex object model and the domain PalletType, and resolves
 * a received pallet type to a database Id. Decode and Encode carry Code, the three descriptions,
 * Width, Length and PalletWeight, the same set GetId copies into a new row. GetId looks up a live
 * row by Code and returns its Id without changing it. Only when no such row exists does it insert
 * one from the received values and save.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Serialization.MelsaNex.ObjectModels;
using System.Data.Entity;
using System.Linq;

namespace ERP.Serialization.MelsaNex.Parsers
{
    public class PalletTypeMelsaNexParser : BaseMelsaNexParser
    {
        /// <summary>
        /// Null in, null out. Every field is copied as is, with no conversion or validation.
        /// </summary>
        public static PalletType Decode(PalletTypeObjectModel PalletTypeObjectModel)
        {
            if (PalletTypeObjectModel == null)
            {
                return null;
            }
            return new PalletType
            {
                Code = PalletTypeObjectModel.code,
                Description1 = PalletTypeObjectModel.description1,
                Description2 = PalletTypeObjectModel.description2,
                Description3 = PalletTypeObjectModel.description3,
                Width = PalletTypeObjectModel.width,
                Length = PalletTypeObjectModel.length,
                PalletWeight = PalletTypeObjectModel.palletWeight
            };
        }


        public static PalletTypeObjectModel Encode(PalletType entity)
        {
            if (entity == null) { return null; }
            return new PalletTypeObjectModel
            {
                code = entity.Code,
                description1 = entity.Description1,
                description2 = entity.Description2,
                description3 = entity.Description3,
                width = entity.Width,
                length = entity.Length,
                palletWeight = entity.PalletWeight
            };
        }


        public static int GetId(PalletType receivedPalletType, ErpDatabaseContainer dbContext)
        {
            if (receivedPalletType == null)
            {
                return 0;
            }

            // A Code match wins even if dimensions or weight differ. FirstOrDefault yields 0 when
            // nothing matches, which leads to the insert below.
            int existingPalletTypeId = dbContext.PalletTypes
                .Where(x => x.Code == receivedPalletType.Code && !x.IsDeleted)
                .Select(x => x.Id)
                .FirstOrDefault();

            if (!MathExtensions.IsNullOrZero(existingPalletTypeId))
            {
                return existingPalletTypeId;
            }

            PalletType newPalletType = new PalletType();
            newPalletType.Code = receivedPalletType.Code;
            newPalletType.Description1 = receivedPalletType.Description1;
            newPalletType.Description2 = receivedPalletType.Description2;
            newPalletType.Description3 = receivedPalletType.Description3;
            newPalletType.Width = receivedPalletType.Width;
            newPalletType.Length = receivedPalletType.Length;
            newPalletType.PalletWeight = receivedPalletType.PalletWeight;

            dbContext.PalletTypes.Add(newPalletType);
            // SaveChanges runs before the Id is read, so the returned Id is the one the database
            // assigned.
            dbContext.SaveChanges();

            return newPalletType.Id;
        }
    }
}
