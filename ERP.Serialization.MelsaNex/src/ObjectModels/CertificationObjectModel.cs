/*
 * Holds a certification entry with code, description and registration code, classified through a
 * ComboBoxItemObjectModel.
 */
using ERP.Domain.Interfaces;
using System.ComponentModel;

namespace ERP.Serialization.MelsaNex.ObjectModels
{
    public class CertificationObjectModel : IObjectModel
    {

        #region Constructors


        public CertificationObjectModel()
        {
            
        }

        #endregion Constructors

        #region Properties


        [DefaultValue(0)]
        public string _id { get; set; }
        public string code { get; set; }
        public string description { get; set; }
        public string registrationCode { get; set; }
        /// <summary>
        /// type points at a combo box item, which in turn names its owning ComboBoxObjectModel.
        /// </summary>
        public ComboBoxItemObjectModel type { get; set; }

        #endregion Properties

    }


}
