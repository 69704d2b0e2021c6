/*
 * Converts flute definitions between their MelsaNex object model and the domain FluteDefinition,
 * and resolves a received definition to a database Id. Decode and Encode carry only Code and
 * TakeUpFactor. GetId treats Code as the key among rows not marked deleted. It returns the first
 * match's Id unchanged, or inserts a row holding every copied field of the received entity and
 * returns its new Id.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Serialization.MelsaNex.ObjectModels;
using System.Data.Entity;
using System.Linq;

namespace ERP.Serialization.MelsaNex.Parsers
{
    public class FluteDefinitionMelsaNexParser : BaseMelsaNexParser
    {
        public static FluteDefinition Decode(FluteDefinitionObjectModel fluteDefinitionObjectModel)
        {
            if (fluteDefinitionObjectModel == null)
            {
                return null;
            }
            return new FluteDefinition
            {
                Code = fluteDefinitionObjectModel.code,
                TakeUpFactor = fluteDefinitionObjectModel.takeUpFactor
            };
        }


        public static FluteDefinitionObjectModel Encode(FluteDefinition entity)
        {
            if (entity == null) { return null; }
            return new FluteDefinitionObjectModel
            {
                code = entity.Code,
                takeUpFactor = entity.TakeUpFactor
            };
        }


        public static int GetId(FluteDefinition receivedFluteDefinition, ErpDatabaseContainer dbContext)
        {
            if (receivedFluteDefinition == null)
            {
                return 0;
            }

            // Matching is by Code only, so a received definition with the same Code but other
            // values still resolves to the stored row, and that row keeps its values.
            int existingFluteDefinitionId = dbContext.FluteDefinitions
                .Where(x => x.Code == receivedFluteDefinition.Code && !x.IsDeleted)
                .Select(x => x.Id)
                .FirstOrDefault();

            if (!MathExtensions.IsNullOrZero(existingFluteDefinitionId))
            {
                return existingFluteDefinitionId;
            }

            // A definition built by Decode carries only Code and TakeUpFactor, so Flute,
            // Thickness, Position and the remaining fields are saved with the values a new
            // FluteDefinition starts with.
            FluteDefinition newFluteDefinition = new FluteDefinition();
            newFluteDefinition.Code = receivedFluteDefinition.Code;
            newFluteDefinition.Flute = receivedFluteDefinition.Flute;
            newFluteDefinition.TakeUpFactor = receivedFluteDefinition.TakeUpFactor;
            newFluteDefinition.Thickness = receivedFluteDefinition.Thickness;
            newFluteDefinition.Position = receivedFluteDefinition.Position;
            newFluteDefinition.PapersNumber = receivedFluteDefinition.PapersNumber;
            newFluteDefinition.Dimension1Increase = receivedFluteDefinition.Dimension1Increase;
            newFluteDefinition.Dimension2Increase = receivedFluteDefinition.Dimension2Increase;
            newFluteDefinition.SheetsPerMeter = receivedFluteDefinition.SheetsPerMeter;
            newFluteDefinition.MaxSheetsPerStack = receivedFluteDefinition.MaxSheetsPerStack;

            dbContext.FluteDefinitions.Add(newFluteDefinition);
            // SaveChanges runs before the Id is read, so the returned Id is the one the database
            // assigned.
            dbContext.SaveChanges();

            return newFluteDefinition.Id;
        }
    }
}
