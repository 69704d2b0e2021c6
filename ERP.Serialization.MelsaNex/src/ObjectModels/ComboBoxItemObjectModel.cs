/*
 * Represents one selectable item by _id and name, linked to its owning ComboBoxObjectModel. Other
 * models use it for typed choices such as type, state, color and palletService.
 */
using ERP.Domain.Interfaces;
using System.ComponentModel;

namespace ERP.Serialization.MelsaNex.ObjectModels
{
    public class ComboBoxItemObjectModel : IObjectModel
    {
        #region Constructors


        public ComboBoxItemObjectModel()
        {
            
        }

        #endregion Constructors

        #region Properties

        [DefaultValue(0)]
        public string _id { get; set; }
        public string name { get; set; }
        public ComboBoxObjectModel comboBox { get; set; }

        #endregion Properties

    }
}
