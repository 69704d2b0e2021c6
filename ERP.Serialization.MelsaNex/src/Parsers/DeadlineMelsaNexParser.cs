using ERP.Database;
using ERP.Serialization.MelsaNex.ObjectModels;
using System.Linq;

namespace ERP.Serialization.MelsaNex.Parsers
{
    /// <summary>
    /// The parser class for the MelsaNex <see cref="Deadline"/> objects.
    /// </summary>
    public class DeadlineMelsaNexParser : Domain.BaseMelsaNexParser
    {
        /// <summary>
        /// Decodes an <see cref="DeadlineObjectModel"/> and gets the associated <see cref="Deadline"/> entity.
        /// </summary>
        /// <param name="DeadlineObjectModel">The <see cref="DeadlineObjectModel"/> to decode.</param>
        /// <returns>The Deadline entity decoded or null if not applicable.</returns>
        public static Deadline Decode(DeadlineObjectModel DeadlineObjectModel)
        {
            if (DeadlineObjectModel == null)
            {
                return null;
            }

            return new Deadline()
            {
                Code = DeadlineObjectModel.code,
                ExternalCode = DeadlineObjectModel.externalCode,
                Description = DeadlineObjectModel.description,
            };
        }

        /// <summary>
        /// Encodes an <see cref="Deadline"/> entity as <see cref="DeadlineObjectModel"/>.
        /// </summary>
        /// <param name="entity">The Deadline to encode.</param>
        /// <returns>The resulting <see cref="DeadlineObjectModel"/>.</returns>
        public static DeadlineObjectModel Encode(Deadline entity)
        {
            if (entity == null)
            {
                return null;
            }

            return new DeadlineObjectModel()
            {
                code = entity.Code,
                externalCode = entity.ExternalCode,
                description = entity.Description,
            };
        }

        /// <summary>
        /// Get the id of the associated <see cref="Deadline"/> entity.
        /// </summary>
        /// <param name="receivedDeadlinen">The <see cref="Deadline"/> to encode.</param>
        /// <param name="dbContext">The <see cref="ErpDatabaseContainer"/> to search into.</param>
        /// <returns>The id of the entity found or 0.</returns>
        public static int GetId(Deadline receivedDeadlinen, ErpDatabaseContainer dbContext)
        {
            if (receivedDeadlinen == null)
            {
                return 0;
            }

            // Matches by Code among records that are not deleted; a missing match gives 0.
            int id = dbContext.Deadlines.Where(x => x.Code == receivedDeadlinen.Code && !x.IsDeleted).Select(x => x.Id).FirstOrDefault();

            if (!Domain.Utilities.MathExtensions.MathExtensions.IsNullOrZero(id))
            {
                return id;
            }

            // An unknown code is inserted and saved right away, so finding an id can write to the
            // database as a side effect.
            Deadline deadline = new Deadline();
            deadline.Code = receivedDeadlinen.Code;
            deadline.ExternalCode = receivedDeadlinen.ExternalCode;
            deadline.Description = receivedDeadlinen.Description;
            // The default flags are copied only when a record is created; they are never updated
            // on an existing one.
            deadline.IsSupplierDefault = receivedDeadlinen.IsSupplierDefault;
            deadline.IsCustomerDefault = receivedDeadlinen.IsCustomerDefault;

            dbContext.Deadlines.Add(deadline);
            dbContext.SaveChanges();

            return deadline.Id;
        }

        /// <summary>
        /// Try to get the id of the associated <see cref="Deadline"/> entity.
        /// </summary>
        /// <param name="dbContext">The <see cref="ErpDatabaseContainer"/> to search into.</param>
        /// <param name="receivedDeadline">The <see cref="Deadline"/> to decode.</param>
        /// <returns>The id of the entity found or null.</returns>
        public static int? TryGetId(Deadline receivedDeadline, ErpDatabaseContainer dbContext)
        {
            int id = GetId(receivedDeadline, dbContext);

            // 0 comes only from null input, because an unknown code is created instead of being
            // reported as missing.
            return id == 0 ? (int?)null : id;
        }
    }
}
