/*
 * Converts a BOM score entry, a value paired with a score type, between the domain BomScoreType
 * and its object model. The nested score type goes through ScoreTypeMelsaNexParser in both
 * directions.
 */
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Serialization.MelsaNex.Parsers
{
    using ERP.Database;
    using ERP.Domain;
    using ERP.Serialization.MelsaNex.ObjectModels;

    public class BomScoreTypeMelsaNexParser : BaseMelsaNexParser
    {
        /// <summary>
        /// Decode
        /// </summary>
        /// <param name="bomScoreTypeObjectModel"></param>
        /// <returns></returns>
        public static BomScoreType Decode(
            ERP.Serialization.MelsaNex.ObjectModels.BomScoreTypeObjectModel bomScoreTypeObjectModel)
        {
            // Null in, null out, so an absent score entry stays absent after decoding.
            if (bomScoreTypeObjectModel == null)
            { return null; }

            // The names differ between the two sides: the model's field type maps to the entity's
            // ScoreType property.
            return new BomScoreType()

                    {
                        Value = bomScoreTypeObjectModel.value,
                        ScoreType = ScoreTypeMelsaNexParser.Decode(bomScoreTypeObjectModel.type)
                    };
        }

        /// <summary>
        /// Encode
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public static ERP.Serialization.MelsaNex.ObjectModels.BomScoreTypeObjectModel Encode(BomScoreType entity)
        {
            if (entity == null)
            { return null; }

            // The same renaming in reverse: ScoreType is written to the model's type field.
            return new ERP.Serialization.MelsaNex.ObjectModels.BomScoreTypeObjectModel()
            {
                value = entity.Value,
                type = ScoreTypeMelsaNexParser.Encode(entity.ScoreType)
            };
        }
    }
}
