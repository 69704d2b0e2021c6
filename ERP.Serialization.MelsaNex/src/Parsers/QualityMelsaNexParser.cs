/*
 * Converts qualities between Quality and QualityObjectModel and resolves a received quality to a
 * database key. Decode and Encode copy code and description, and pass the flute definition and the
 * seven paper-type layers (outerliner, three flutes, three innerliners) to their own parsers.
 * GetId looks up a live quality by code. When none exists, it builds a new row whose flute and
 * layer foreign keys are resolved one by one through the private helpers, before the quality
 * itself is added and saved.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Serialization.MelsaNex.ObjectModels;
using System.Linq;

namespace ERP.Serialization.MelsaNex.Parsers
{
    public class QualityMelsaNexParser : BaseMelsaNexParser
    {

        public static Quality Decode(QualityObjectModel qualityObjectModel)
        {
            if (qualityObjectModel == null) return null;

            return new Quality
            {
                Code = qualityObjectModel.code,
                Description = qualityObjectModel.description,
                FluteDefinition = FluteDefinitionMelsaNexParser.Decode(qualityObjectModel.flute),
                Outerliner = PaperTypeMelsaNexParser.Decode(qualityObjectModel.outerliner),
                Flute1 = PaperTypeMelsaNexParser.Decode(qualityObjectModel.flute1),
                Innerliner1 = PaperTypeMelsaNexParser.Decode(qualityObjectModel.innerliner1),
                Flute2 = PaperTypeMelsaNexParser.Decode(qualityObjectModel.flute2),
                Innerliner2 = PaperTypeMelsaNexParser.Decode(qualityObjectModel.innerliner2),
                Flute3 = PaperTypeMelsaNexParser.Decode(qualityObjectModel.flute3),
                Innerliner3 = PaperTypeMelsaNexParser.Decode(qualityObjectModel.innerliner3),
            };            
        }

        public static QualityObjectModel Encode(Quality entity)
        {
            if (entity == null) return null;

            return new QualityObjectModel
            {
                code = entity.Code,
                description = entity.Description,
                flute = FluteDefinitionMelsaNexParser.Encode(entity.FluteDefinition),
                outerliner = PaperTypeMelsaNexParser.Encode(entity.Outerliner),
                flute1 = PaperTypeMelsaNexParser.Encode(entity.Flute1),
                innerliner1 = PaperTypeMelsaNexParser.Encode(entity.Innerliner1),
                flute2 = PaperTypeMelsaNexParser.Encode(entity.Flute2),
                innerliner2 = PaperTypeMelsaNexParser.Encode(entity.Innerliner2),
                flute3 = PaperTypeMelsaNexParser.Encode(entity.Flute3),
                innerliner3 = PaperTypeMelsaNexParser.Encode(entity.Innerliner3),
            };
        }

        /// <summary>
        /// Returns 0 for a null quality, and the existing key when a non-deleted row already has
        /// this Code; otherwise it inserts. ShortCode, the Is flags, Type and Ect are copied from
        /// the argument, and Decode does not fill them, so a quality that came straight from Decode
        /// is stored with their default values.
        /// </summary>
        public static int GetId(Quality receivedQuality, ErpDatabaseContainer dbContext)
        {
            if (receivedQuality == null) return 0;

            int ret = dbContext.Qualities.Where(x => x.Code == receivedQuality.Code && !x.IsDeleted).Select(x => x.Id).FirstOrDefault();

            if (!ret.IsNullOrZero())
                return ret;


            var entity = new Quality();
            entity.Code = receivedQuality.Code;
            entity.ShortCode = receivedQuality.ShortCode;
            entity.Description = receivedQuality.Description;            
            entity.IsRequestedQuality = receivedQuality.IsRequestedQuality;
            entity.IsProductionQuality = receivedQuality.IsProductionQuality;
            entity.IsWaterproof = receivedQuality.IsWaterproof;
            entity.IsTreated = receivedQuality.IsTreated;
            entity.IsStandard = receivedQuality.IsStandard;
            entity.Type = receivedQuality.Type;
            entity.Ect = receivedQuality.Ect;
            // Layer keys stay null when a layer is absent, because the helpers return null before
            // any lookup. For example, a quality with only Outerliner, Flute1 and Innerliner1 set
            // leaves Flute2Id, Innerliner2Id, Flute3Id and Innerliner3Id null.
            entity.FluteId = _getFluteDefinition(receivedQuality.FluteDefinition, dbContext);
            entity.OuterlinerId = _getPaperTypeId(receivedQuality.Outerliner, dbContext);
            entity.Flute1Id = _getPaperTypeId(receivedQuality.Flute1, dbContext);
            entity.Innerliner1Id = _getPaperTypeId(receivedQuality.Innerliner1, dbContext);
            entity.Flute2Id = _getPaperTypeId(receivedQuality.Flute2, dbContext);
            entity.Innerliner2Id = _getPaperTypeId(receivedQuality.Innerliner2, dbContext);
            entity.Flute3Id = _getPaperTypeId(receivedQuality.Flute3, dbContext);
            entity.Innerliner3Id = _getPaperTypeId(receivedQuality.Innerliner3, dbContext);

            dbContext.Qualities.Add(entity);
            dbContext.SaveChanges();
            
            return entity.Id;
        }

        /// <summary>
        /// Wraps PaperTypeMelsaNexParser.GetId so that a missing layer maps to a null key instead
        /// of being passed to the lookup.
        /// </summary>
        private static int? _getPaperTypeId(PaperType paperType, ErpDatabaseContainer dbContext)
        {
            if (paperType == null) return null;
            return PaperTypeMelsaNexParser.GetId(paperType, dbContext);
        }
        /// <summary>
        /// Applies the same null guard for the flute definition, feeding the nullable FluteId.
        /// </summary>
        private static int? _getFluteDefinition(FluteDefinition fluteDefinition, ErpDatabaseContainer dbContext)
        {
            if (fluteDefinition == null) return null;
            return FluteDefinitionMelsaNexParser.GetId(fluteDefinition, dbContext);
        }

    }
}
