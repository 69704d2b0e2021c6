/*
 * Converts ConaiCodification entities to and from ConaiObjectModel, including the default flag,
 * and upserts them by code. Store(ConaiCodification) uses its own context on the selected
 * connection string. It loads a live row with the received code or adds a new one, copies
 * description and IsDefault onto it, and saves. GetId returns the stored row's id, so resolving an
 * id also writes those fields. TryGetId maps a null input and a zero id to null.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Serialization.MelsaNex.ObjectModels;
using System.Linq;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Serialization.MelsaNex.Parsers
{
    public class ConaiMelsaNexParser : BaseMelsaNexParser
    {
        public static ConaiCodification Decode(ConaiObjectModel ConaiObjectModel)
        {
            if (ConaiObjectModel == null) return null;
            return new ConaiCodification()
            {
                Code = ConaiObjectModel.code,
                Description = ConaiObjectModel.description,
                IsDefault = ConaiObjectModel.isDefault,
            };
        }

        public static ConaiObjectModel Encode(ConaiCodification entity)
        {
            if (entity == null) return null;
            return new ConaiObjectModel
            {
                code = entity.Code,
                description = entity.Description,
                isDefault = entity.IsDefault,
            };
        }

	/// <summary>
	/// Decoding first lets an object model go through the same upsert; a null object model decodes
	/// to null, and Store then returns null.
	/// </summary>
	public static ConaiCodification Store(ConaiObjectModel conaiObjectModel) {
	    return Store(Decode(conaiObjectModel));
	}

	public static ConaiCodification Store(ConaiCodification receivedConaiCodification) {
	    if (receivedConaiCodification == null) {
		return null;
	    }
	    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString)) {
		var conai = dbContext.ConaiCodifications.Where(x => x.Code == receivedConaiCodification.Code && !x.IsDeleted)
		    .FirstOrDefault();
		if (conai == null) {
		    conai = new ConaiCodification() {
			Code = receivedConaiCodification.Code
		    };
		    dbContext.ConaiCodifications.Add(conai);
		}
		conai.Description = receivedConaiCodification.Description;
		// IsDefault is overwritten on existing rows too, so a received false clears a stored true.
		conai.IsDefault = receivedConaiCodification.IsDefault;
		dbContext.SaveChanges();
		return conai;
	    }
	}

	public static int GetId(ConaiCodification receivedConaiCodification, ErpDatabaseContainer dbContext) {
	    if (receivedConaiCodification == null) return 0;
		return Store(receivedConaiCodification)?.Id ?? 0;
	    
	}

	public static int? TryGetId(ConaiCodification receivedConaiCodification, ErpDatabaseContainer dbContext) {
	    if (receivedConaiCodification == null) {
		return null;
	    }
	    var id = GetId(receivedConaiCodification, dbContext);
	    return id.IsNullOrZero()
		? null
		: (int?) id;
	}
	
    }
}
