/*
 * Converts paper types between the MelsaNex object model and the entity. It maps codes,
 * description, grammages, Sct and the color, which goes through ComboBoxItemMelsaNexParser as a
 * combo box item. GetId resolves a received paper type to a database id within the caller's
 * context. A live row with the same code wins. Otherwise a new row is built, its color is looked
 * up among combo box items, and the row is added and saved.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Serialization.MelsaNex.ObjectModels;
using System.Linq;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Serialization.MelsaNex.Parsers {
    public class PaperTypeMelsaNexParser : BaseMelsaNexParser {
        public static PaperType Decode(
            PaperTypeObjectModel paperTypeObjectModel) {
            if (paperTypeObjectModel == null) {
                return null;
            }
            return new PaperType {
                Code = paperTypeObjectModel.code,
                ExternalCode = paperTypeObjectModel.externalCode,
                Description = paperTypeObjectModel.description,
                Grammage = paperTypeObjectModel.grammage,
                ActualGrammage = paperTypeObjectModel.actualGrammage,
                Sct = paperTypeObjectModel.sct,
                ColorIdComboBoxItem = ComboBoxItemMelsaNexParser.Decode(paperTypeObjectModel.color),
            };
        }

        public static PaperTypeObjectModel Encode(PaperType entity) {
            if (entity == null) {
                return null;
            }
            return new PaperTypeObjectModel {
                code = entity.Code,
                externalCode = entity.ExternalCode,
                description = entity.Description,
                grammage = entity.Grammage,
                actualGrammage = entity.ActualGrammage,
                sct = entity.Sct,
                color = ComboBoxItemMelsaNexParser.Encode(entity.ColorIdComboBoxItem),
            };
        }

        public static int GetId(PaperType receivedPaperType, ErpDatabaseContainer dbContext) {
                if (receivedPaperType == null) {
                    return 0;
                }
                // Matching is by Code only; ExternalCode plays no part in finding an existing row,
                // and a found row is returned without updates.
                var id = dbContext.PaperTypes.Where(x => x.Code == receivedPaperType.Code && !x.IsDeleted)
                    .Select(x => x.Id)
                    .FirstOrDefault();
                if (!id.IsNullOrZero()) {
                    return id;
                }
                // For a new row, a null external code falls back to the code: Code P80 with no
                // ExternalCode is stored with ExternalCode P80. The color is matched by item name
                // plus combo box description among live items, and ColorId is 0 when the received
                // item is null or nothing matches.
                var ptype = new PaperType {
                    Code = receivedPaperType.Code,
                    ExternalCode = receivedPaperType.ExternalCode ?? receivedPaperType.Code,
                    Description = receivedPaperType.Description,
                    ColorId = receivedPaperType.ColorIdComboBoxItem == null ? 0 : dbContext.ComboBoxItems
                        .Where(x => x.Name == receivedPaperType.ColorIdComboBoxItem.Name &&
                                    !x.IsDeleted &&
                                    x.ComboBox.Description == receivedPaperType.ColorIdComboBoxItem.ComboBox.Description)
                        .Select(x => x.Id)
                        .FirstOrDefault(),
                    Grammage = receivedPaperType.Grammage,
                    ActualGrammage = receivedPaperType.ActualGrammage,
                    Sct = receivedPaperType.Sct,
                };
                dbContext.PaperTypes.Add(ptype);
                // Saving before returning gives ptype its database Id.
                dbContext.SaveChanges();
                return ptype.Id;
        }
    }
}
