/*
 * Converts a combo box between its MelsaNex object model and the domain ComboBox, carrying only
 * the Description, and maps null to null both ways. It does no database lookup.
 * ComboBoxItemMelsaNexParser uses it for an item's parent, whose Description then forms part of
 * the item's lookup key.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Serialization.MelsaNex.ObjectModels;
using System.Data.Entity;

namespace ERP.Serialization.MelsaNex.Parsers
{
    public class ComboBoxMelsaNexParser : BaseMelsaNexParser
    {
        public static ComboBox Decode(ComboBoxObjectModel ComboBoxObjectModel)
        {
            if (ComboBoxObjectModel == null)
            {
                return null;
            }
            return new ComboBox
            {
                Description = ComboBoxObjectModel.description                
            };
        }


        public static ComboBoxObjectModel Encode(ComboBox entity)
        {
            if (entity == null) { return null; }
            return new ComboBoxObjectModel
            {
                description = entity.Description
            };
        }
    }
}
