/*
 * Converts certifications between the MelsaNex object model and the entity, with the type carried
 * as a combo box item, and upserts received certifications by code. Store opens its own database
 * context from the selected connection string. It finds a live row with the same code or adds one,
 * overwrites description and type, and saves. GetId and TryGetId are built on Store, so asking for
 * an id also writes the received values. TryGetId turns a null input or a zero id into null.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Serialization.MelsaNex.ObjectModels;
using System.Linq;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Serialization.MelsaNex.Parsers
{
    public class CertificationMelsaNexParser : BaseMelsaNexParser
    {
        public static Certification Decode(CertificationObjectModel CertificationObjectModel)
        {
            if (CertificationObjectModel == null) return null;
            return new Certification()
            {
                Code = CertificationObjectModel.code,
                Description = CertificationObjectModel.description,
                TypeIdComboBoxItem = ComboBoxItemMelsaNexParser.Decode(CertificationObjectModel.type),
            };
        }

        public static CertificationObjectModel Encode(Certification entity)
        {
            if (entity == null) return null;
            return new CertificationObjectModel
            {
                code = entity.Code,
                description = entity.Description,
                type = ComboBoxItemMelsaNexParser.Encode(entity.TypeIdComboBoxItem),
            };
        }

        public static Database.Certification Store(CertificationObjectModel certificationObjectModel) {
            return Store(Decode(certificationObjectModel));
        }

        /// <summary>
        /// Example: if a live row with code C1 exists, its description and TypeId are replaced by
        /// the received ones and that row is returned. If not, a new row with code C1 is added
        /// first and then filled the same way.
        /// </summary>
        public static Database.Certification Store(Database.Certification receivedCertification) {
            if (receivedCertification == null) {
                return null;
            }
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString)) {
                var certification = dbContext.Certifications.Where(x => x.Code == receivedCertification.Code && !x.IsDeleted)
                    .FirstOrDefault();
                if (certification == null) {
                    // Only the code is set here because description and type are assigned below,
                    // for new and existing rows alike.
                    certification = new Database.Certification() {
                        Code = receivedCertification.Code
                    };
                    dbContext.Certifications.Add(certification);
                }
                certification.Description = receivedCertification.Description;
                // The type is found by item name and combo box description among live items, and
                // falls back to 0 when none match, or when TypeIdComboBoxItem or its ComboBox is
                // missing.
                var receivedType = receivedCertification.TypeIdComboBoxItem;
                certification.TypeId = receivedType?.ComboBox == null ? 0 : dbContext.ComboBoxItems
                    .Where(x => x.Name == receivedType.Name && !x.IsDeleted &&
                                x.ComboBox.Description == receivedType.ComboBox.Description)
                    .Select(x => x.Id)
                    .FirstOrDefault();
                // One save covers both the possible insert and the field updates.
                dbContext.SaveChanges();
                return certification;
            }
        }

        public static int GetId(Database.Certification receivedCertification, Database.ErpDatabaseContainer dbContext)
        {
            if (receivedCertification == null) return 0;
            // Store returns null only for null input, so the ?? 0 fallback matches the early
            // return above.
            return Store(receivedCertification)?.Id ?? 0;
        }

        public static int? TryGetId(Database.Certification receivedCertification, Database.ErpDatabaseContainer dbContext) {
            if (receivedCertification == null) {
                return null;
            }
            var id = GetId(receivedCertification, dbContext);
            return id.IsNullOrZero()
                ? null
                : (int?) id;
        }
        
    }
}
