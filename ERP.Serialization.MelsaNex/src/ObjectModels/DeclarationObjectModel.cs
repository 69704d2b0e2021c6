/*
 * Holds a declaration with code and description, classified by a ComboBoxItemObjectModel type.
 * Production and sales order rows refer to it.
 */
using ERP.Domain.Interfaces;
using System.ComponentModel;

namespace ERP.Serialization.MelsaNex.ObjectModels
{
    public class DeclarationObjectModel : IObjectModel
    {

        #region Constructors

        public DeclarationObjectModel()
        {
            
        }

        #endregion Constructors

        #region Properties


        [DefaultValue(0)]
        public string _id { get; set; }
        public string code { get; set; }
        public string description { get; set; }
        /// <summary>
        /// type is null until a caller sets it, because the constructor does not create it.
        /// </summary>
        public ComboBoxItemObjectModel type { get; set; }



        #endregion Properties

    }
}
