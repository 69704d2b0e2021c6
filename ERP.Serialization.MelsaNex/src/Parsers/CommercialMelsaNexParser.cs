/*
 * Converts Commercial entities to and from MelsaNex object models, copying only Code and
 * Description. It also resolves a received Commercial to a database id. GetId looks up a
 * non-deleted row by Code and, if none exists, inserts one and saves at once, so resolving an id
 * can write to the database. TryGetId wraps GetId so that null input gives null instead of 0.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Serialization.MelsaNex.ObjectModels;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Serialization.MelsaNex.Parsers
{
    public class CommercialMelsaNexParser : BaseMelsaNexParser
    {
        /// <summary>
        /// A null model maps to null; the new entity gets only Code and Description, and every
        /// other property keeps its default.
        /// </summary>
        public static Commercial Decode(CommercialObjectModel commercialObjectModel)
        {
            if(commercialObjectModel == null)
            {
                return null;
            }

            return new Commercial
            {
                Code = commercialObjectModel.code,
                Description = commercialObjectModel.description
            };
        }

        public static CommercialObjectModel Encode(Commercial entity)
        {
            if(entity == null)
            {
                return null;
            }

            return new CommercialObjectModel
            {
                code = entity.Code,
                description = entity.Description
            };
        }

        /// <summary>
        /// Both a null list and an empty list return null rather than an empty list, so callers
        /// must handle null. The mapping is the same one Encode uses.
        /// </summary>
        public static List<CommercialObjectModel> EncodeMany(List<Commercial> entities)
        {
            if (entities == null || (entities != null && !entities.Any()) )
            {
                return null;
            }

            List<CommercialObjectModel> commercialObjectModels = new List<CommercialObjectModel>();
            entities.ToList().ForEach(entity =>
            {
                commercialObjectModels.Add(new CommercialObjectModel
                {
                    code = entity.Code,
                    description = entity.Description
                });
            });

            return commercialObjectModels;
        }

        /// <summary>
        /// For non-null input the result is whatever GetId returns, including the id of a row GetId
        /// has just created.
        /// </summary>
        public static int? TryGetId(Commercial receivedCommercial, ErpDatabaseContainer dbContext)
        {
            if(receivedCommercial == null)
            {
                return null;
            }
                            
            return GetId(receivedCommercial, dbContext);
        }
        public static int GetId(Commercial receivedCommercial, ErpDatabaseContainer dbContext)
        {
            if (receivedCommercial == null)
            {
                return 0;
            }

            // Matching uses Code alone among non-deleted rows. If several rows share a code,
            // whichever the query returns first wins; no match gives 0.
            int externalId = dbContext.Commercials.Where(x => x.Code == receivedCommercial.Code && !x.IsDeleted).Select(x => x.Id).FirstOrDefault();

            if (!MathExtensions.IsNullOrZero(externalId))
            {
                return externalId;
            }

            else
            {
                // No live row has this code, so a new one is built from the received Code and
                // Description.
                var newCommercial = new Commercial
                {
                    Code = receivedCommercial.Code,
                    Description = receivedCommercial.Description
                };

                dbContext.Commercials.Add(newCommercial);
                // Saving before returning lets the new row's generated Id be read back. It also
                // commits any other changes pending on the shared context.
                dbContext.SaveChanges();

                return newCommercial.Id;
            }
        }
    }
}
