/*
 * Holds the parent list that ComboBoxItemObjectModel entries point to, using just an _id and a
 * description. It keeps no collection of its own items.
 */
using ERP.Domain.Interfaces;
using System.ComponentModel;

namespace ERP.Serialization.MelsaNex.ObjectModels
{
    public class ComboBoxObjectModel : IObjectModel
    {
        #region Constructors


        public ComboBoxObjectModel()
        {
            
        }

        #endregion Constructors

        #region Properties

        [DefaultValue(0)]
        public string _id { get; set; }
        public string description { get; set; }


        #endregion Properties

    }
}
