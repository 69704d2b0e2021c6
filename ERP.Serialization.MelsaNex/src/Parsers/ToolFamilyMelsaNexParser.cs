/*
 * Converts tool families to and from their object model and resolves families to database ids.
 * Decode and Encode carry only code, description and deletion flag, so ids are never exchanged.
 * GetId resolves a family by id, or by code when the id is 0, and inserts and saves a new family
 * when no active one matches. TryGetId wraps GetId and turns 0 into null.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Serialization.MelsaNex.ObjectModels;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Serialization.MelsaNex.Parsers
{
    public class ToolFamilyMelsaNexParser : BaseMelsaNexParser
    {
        public static ToolFamily Decode(ToolFamilyObjectModel ToolFamilyObjectModel)
        {
            if (ToolFamilyObjectModel == null)
            {
                return null;
            }

            // The decoded family has Id 0, so GetId will later match it by code.
            return new ToolFamily
            {
                Code = ToolFamilyObjectModel.code,
                Description = ToolFamilyObjectModel.description,
                IsDeleted = ToolFamilyObjectModel.isDeleted
            };
        }

        public static List<ToolFamilyObjectModel> EncodeMany(IQueryable<ToolFamily> entities)
        {
            // Any() runs a query on the IQueryable before the list is read. Both null and no rows
            // return null.
            if (entities == null || !entities.Any())
            {
                return null;
            }

            // ToList materializes the families first, so the projection runs in memory.
            return entities.ToList()
                .Select(x => new ToolFamilyObjectModel
                {
                    code = x.Code,
                    description = x.Description,
                    isDeleted = x.IsDeleted
                })
                .ToList();
        }

        public static ToolFamilyObjectModel Encode(ToolFamily entity)
        {
            if (entity == null)
            {
                return null;
            }

            return new ToolFamilyObjectModel
            {
                code = entity.Code,
                description = entity.Description,
                isDeleted = entity.IsDeleted
            };
        }

        /// <summary>
        /// Decodes a carrier model by delegating to Decode, with identical results.
        /// </summary>
        public static ToolFamily DecodeForAssembly(ToolFamilyObjectModel carrierObjectModel)
        {
            return Decode(carrierObjectModel);
        }

        /// <summary>
        /// Returns the id of a non-deleted family with the received id, or with the received code
        /// when the id is zero; otherwise saves a copy
        /// holding only code, description and deletion flag, and returns its new id.
        /// </summary>
        public static int GetId(ToolFamily receivedToolFamily, ErpDatabaseContainer dbContext)
        {
            if (receivedToolFamily == null)
            {
                return 0;
            }
            // Example: Id 0 and Code "T1" return the id of the first non-deleted family coded
            // "T1". A nonzero Id matches by id only, and the code is ignored.
            int toolFamilyId = dbContext.ToolFamilies.Where(x => (receivedToolFamily.Id != 0 ? x.Id == receivedToolFamily.Id : x.Code == receivedToolFamily.Code) && !x.IsDeleted).Select(x => x.Id).FirstOrDefault();

            if (!MathExtensions.IsNullOrZero(toolFamilyId))
            {
                return toolFamilyId;
            }
            var receivedToolFamilyCopy = new ToolFamily();
            receivedToolFamilyCopy.Code = receivedToolFamily.Code;
            receivedToolFamilyCopy.Description = receivedToolFamily.Description;
            receivedToolFamilyCopy.IsDeleted = receivedToolFamily.IsDeleted;
            // SaveChanges commits the insert at once, and afterwards the copy holds its generated
            // id.
            dbContext.ToolFamilies.Add(receivedToolFamilyCopy);
            dbContext.SaveChanges();
            return receivedToolFamilyCopy.Id;
        }

        public static int? TryGetId(ToolFamily toolFamily, ErpDatabaseContainer dbContext)
        {
            if (toolFamily == null)
            {
                return null;
            }

            int getId = GetId(toolFamily, dbContext);
            // GetId can insert and save a new family, so TryGetId also writes to the database.
            // Only a result of 0 is mapped to null.
            if (MathExtensions.IsNullOrZero(getId))
            {
                return null;
            }
            else
            {
                return getId;
            }
        }
    }
}
