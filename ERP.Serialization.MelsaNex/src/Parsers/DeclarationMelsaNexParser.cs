/*
 * Converts declarations between MelsaNex object models and domain entities and saves them to the
 * database. Decode and Encode map Code and Description, and map the type, a combo box item,
 * through ComboBoxItemMelsaNexParser. Store upserts by Code on a context it opens itself: it finds
 * a live row or adds one, then overwrites Description and TypeId and saves. GetId and TryGetId
 * obtain the Id by calling Store, so resolving an Id also writes the received values to the
 * database.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Serialization.MelsaNex.ObjectModels;
using System.Data.Entity;
using System.Linq;

namespace ERP.Serialization.MelsaNex.Parsers
{
    public class DeclarationMelsaNexParser : BaseMelsaNexParser
    {
        public static Declaration Decode(DeclarationObjectModel DeclarationObjectModel)
        {
            if (DeclarationObjectModel == null)
            {
                return null;
            }
            return new Declaration
            {
                Code = DeclarationObjectModel.code,
                Description = DeclarationObjectModel.description,
                TypeIdComboBoxItem = ComboBoxItemMelsaNexParser.Decode(DeclarationObjectModel.type)
            };
        }


        public static DeclarationObjectModel Encode(Declaration entity)
        {
            if (entity == null) { return null; }
            return new DeclarationObjectModel
            {
                code = entity.Code,
                description = entity.Description,
                type = ComboBoxItemMelsaNexParser.Encode(entity.TypeIdComboBoxItem)
            };
        }


        /// <summary>
        /// A null model decodes to null, which Store returns as null without touching the database.
        /// </summary>
        public static Declaration Store(DeclarationObjectModel declarationObjectModel)
        {
            return Store(Decode(declarationObjectModel));
        }


        public static Declaration Store(Declaration receivedDeclaration)
        {
            if (receivedDeclaration == null)
            {
                return null;
            }

            // Store opens and disposes its own context from the selected connection string, so its
            // changes are saved apart from any context the caller holds.
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var existingDeclaration = dbContext.Declarations.Where(x => x.Code == receivedDeclaration.Code && !x.IsDeleted).FirstOrDefault();

                if (existingDeclaration == null)
                {
                    // Code is set only when the row is created, since an existing row already
                    // matches on it. The new entity is added before its other fields are assigned,
                    // and because the context tracks it, those assignments go into the same
                    // insert.
                    existingDeclaration = new Declaration { Code = receivedDeclaration.Code };
                    dbContext.Declarations.Add(existingDeclaration);
                }

                existingDeclaration.Description = receivedDeclaration.Description;
                // The type is looked up and never created; with no match TypeId becomes 0.
                // When TypeIdComboBoxItem or its ComboBox is missing, TypeId also becomes 0.
                var receivedType = receivedDeclaration.TypeIdComboBoxItem;
                existingDeclaration.TypeId = receivedType?.ComboBox == null ? 0 : dbContext.ComboBoxItems
                    .Where(x => x.Name == receivedType.Name && !x.IsDeleted && x.ComboBox.Description == receivedType.ComboBox.Description)
                    .Select(x => x.Id)
                    .FirstOrDefault();

                dbContext.SaveChanges();
                return existingDeclaration;
            }
        }


        public static int GetId(Declaration receivedDeclaration, ErpDatabaseContainer dbContext)
        {
            if (receivedDeclaration == null)
            {
                return 0;
            }
            else
            {
                // The Id comes from Store, which writes through its own context, so a non-null
                // declaration is always saved before its Id is returned.
                return Store(receivedDeclaration)?.Id ?? 0;
            }           
        }


        public static int? TryGetId(Declaration receivedDeclaration, ErpDatabaseContainer dbContext)
        {
            if (receivedDeclaration == null) { return null; }
            int id = GetId(receivedDeclaration, dbContext);

            // A 0 Id is passed on as null.
            if (MathExtensions.IsNullOrZero(id))
            {
                return null;
            }

            return id;
        }
    }
}
