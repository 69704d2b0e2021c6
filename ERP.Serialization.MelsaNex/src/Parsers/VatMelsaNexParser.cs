/*
 * Converts between VAT object models and database Vat entities, and stores them. Decode and Encode
 * copy code, external code, description, percentage and default flag. Store finds or creates the
 * row by code, and GetId and TryGetId reduce the stored row to its id.
 */
using System.Linq;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Serialization.MelsaNex.ObjectModels;

namespace ERP.Serialization.MelsaNex.Parsers
{
  public class VatMelsaNexParser : BaseMelsaNexParser
  {
    public static Vat Decode(VatObjectModel vatObjectModel)
    {
      if (vatObjectModel == null)
        return null;

      return new Vat
      {
        Code = vatObjectModel.code,
        ExternalCode = vatObjectModel.externalCode,
        Description = vatObjectModel.description,
        Percentage = vatObjectModel.percentage,
        IsDefault = vatObjectModel.isDefault
      };
    }

    public static VatObjectModel Encode(Vat entity)
    {
      if (entity == null)
        return null;

      return new VatObjectModel
      {
        code = entity.Code,
        externalCode = entity.ExternalCode,
        description = entity.Description,
        percentage = entity.Percentage,
        isDefault = entity.IsDefault
      };
    }

    public static Vat Store(VatObjectModel vatObjectModel)
    {
      // Decode returns null for a null model, which Store then passes back as null.
      return Store(Decode(vatObjectModel));
    }

    public static Vat Store(Vat receivedVat)
    {
      if (receivedVat == null)
        return null;

      using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
      {
        // The lookup matches on Code among rows not marked deleted. When such a row exists it is
        // returned as it stands, so the received description, percentage and default flag are not
        // written to it.
        Vat vat = dbContext.Vats.Where(x => x.Code == receivedVat.Code && !x.IsDeleted).FirstOrDefault();

        if (vat != null)
          return vat;

        // Only a code with no active row reaches here, so a new entity is added and then filled
        // from the received values.
        if (vat == null)
        {
          vat = new Vat { Code = receivedVat.Code };
          dbContext.Vats.Add(vat);
        }

        vat.ExternalCode = receivedVat.ExternalCode;
        vat.Description = receivedVat.Description;
        vat.Percentage = receivedVat.Percentage;
        vat.IsDefault = receivedVat.IsDefault;

        dbContext.SaveChanges();

        return vat;
      }
    }

    public static int GetId(Vat receivedVat, ErpDatabaseContainer dbContext)
    {
      if (receivedVat == null)
        return 0;

      // Store opens its own database context, so the id comes from the entity it finds or creates
      // there.
      return Store(receivedVat)?.Id ?? 0;
    }

    public static int? TryGetId(Vat receivedVat, ErpDatabaseContainer dbContext)
    {
      if (receivedVat == null)
        return null;

      int value = GetId(receivedVat, dbContext);

      if (((int?)value).IsNullOrZero())
        return null;

      return value;
    }
  }

}
