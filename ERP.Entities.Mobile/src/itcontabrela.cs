/*
 * Maps one sqlite-net row holding the required ints documentID, itcontaborigenID and
 * itcontabafectadoID. No property is a [PrimaryKey], so sqlite-net's object-based Update and
 * Delete can't locate these rows.
 */
using SQLite;
using Fennetix.Common.Core;

namespace ERP.Entities.Mobile
{
    public class itcontabrela : BindableBase
    {

        #region Campos Privados
        private int m_documentID;
        private int m_itcontaborigenID;
        private int m_itcontabafectadoID;
        #endregion

        #region Campos Publicos
        [NotNull]
        public int documentID { get => m_documentID; set => m_documentID = value; }
        [NotNull]
        public int itcontaborigenID { get => m_itcontaborigenID; set => m_itcontaborigenID = value; }
        [NotNull]
        public int itcontabafectadoID { get => m_itcontabafectadoID; set => m_itcontabafectadoID = value; }
        #endregion


    }
}
