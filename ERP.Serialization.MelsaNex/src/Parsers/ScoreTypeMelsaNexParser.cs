/*
 * Converts score types between the MelsaNex object model and the domain ScoreType, copying Code,
 * Description and IsDefault one to one. Null maps to null in both directions, and neither method
 * touches the database.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Serialization.MelsaNex.ObjectModels;
using System.Data.Entity;

namespace ERP.Serialization.MelsaNex.Parsers
{
    public class ScoreTypeMelsaNexParser : BaseMelsaNexParser
    {
        /// <summary>
        /// No lookup by Code happens here. The result is a new entity that no context tracks.
        /// </summary>
        public static ScoreType Decode(ScoreTypeObjectModel scoreTypeObjectModel)
        {
            if (scoreTypeObjectModel == null)
            {
                return null;
            }
            return new ScoreType
            {
                Code = scoreTypeObjectModel.code,
                Description = scoreTypeObjectModel.description,
                IsDefault = scoreTypeObjectModel.isDefault
            };
        }


        public static ScoreTypeObjectModel Encode(ScoreType entity)
        {
            if (entity == null) { return null; }
            return new ScoreTypeObjectModel
            {
                code = entity.Code,
                description = entity.Description,
                isDefault = entity.IsDefault
            };
        }
    }
}
