/*
 * Maps combo box items, each with its parent combo box, between MelsaNex object models and domain
 * entities, and looks up their database Ids. Decode and Encode pass the parent to
 * ComboBoxMelsaNexParser, so only Name and the parent's Description travel. GetId identifies an
 * item by its Name together with its combo box's Description, never inserts, and returns 0 when
 * nothing matches. TryGetId turns that 0 into null.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Serialization.MelsaNex.ObjectModels;
using ERP.Serialization.MelsaNex.Parsers;
using System.Data.Entity;
using System.Linq;

namespace ERP.Serialization.MelsaNex.Parsers
{
    public class ComboBoxItemMelsaNexParser : BaseMelsaNexParser
    {
        public static ComboBoxItem Decode(ComboBoxItemObjectModel ComboBoxItemObjectModel)
        {
            if (ComboBoxItemObjectModel == null)
            {
                return null;
            }
            return new ComboBoxItem
            {
                Name = ComboBoxItemObjectModel.name,
                ComboBox = ComboBoxMelsaNexParser.Decode(ComboBoxItemObjectModel.comboBox)                
            };
        }


        public static ComboBoxItemObjectModel Encode(ComboBoxItem entity)
        {
            if (entity == null) { return null; }
            return new ComboBoxItemObjectModel
            {
                name = entity.Name,
                comboBox = ComboBoxMelsaNexParser.Encode(entity.ComboBox)
            };
        }


        public static int GetId(ComboBoxItem receivedComboBoxItem, ErpDatabaseContainer dbContext)
        {
            if (receivedComboBoxItem == null)
            {
                return 0;
            }

            // The parent's Description is part of the key, so equal names under different combo
            // boxes resolve to different rows. Deleted items are skipped, and FirstOrDefault
            // yields 0 when no row matches.
            return dbContext.ComboBoxItems
                .Where(x => x.Name == receivedComboBoxItem.Name && !x.IsDeleted && x.ComboBox.Description == receivedComboBoxItem.ComboBox.Description)
                .Select(x => x.Id)
                .FirstOrDefault();
        }


        public static int? TryGetId(ComboBoxItem receivedComboBoxItem, ErpDatabaseContainer dbContext)
        {
            if (receivedComboBoxItem == null) { return null; }
            int id = GetId(receivedComboBoxItem, dbContext);

            // 0 is GetId's no-match result, so callers see null instead of a zero key.
            if (MathExtensions.IsNullOrZero(id))
            {
                return null;
            }

            return id;
        }
    }
}
