/*
 * Converts object models to and from JSON with Newtonsoft.Json; the Entity type parameter only
 * constrains callers and plays no part in either conversion.
 */
using Newtonsoft.Json;
using ERP.Domain.Interfaces;
using ERP.Database;

namespace ERP.Domain
{
    public class BaseMelsaNexParser : IMelsaNexParser
    {
        public static string EncodeJson<ObjectModel, Entity>(ObjectModel objectModel)
            where ObjectModel : IObjectModel
            where Entity : BaseEntity
        {
            return JsonConvert.SerializeObject(objectModel);
        }

        public static ObjectModel DecodeJson<ObjectModel, Entity>(string json)
            where ObjectModel : IObjectModel
            where Entity : BaseEntity
        {
            // The non-generic overload returns object, so the result is cast to ObjectModel.
            return (ObjectModel)JsonConvert.DeserializeObject(json, typeof(ObjectModel));
        }
    }
}
