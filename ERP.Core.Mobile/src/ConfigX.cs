/*
 * Static helpers that read device facts from the single pda row and from the tercero and bodega
 * rows it refers to. Nothing is cached, so each call queries the unit of work again.
 */
using Fennetix.Common.Data.Core.Repositories;
using ERP.Constants;
using ERP.Entities.Mobile;
using System.Linq;

namespace ERP.Core.Mobile
{
    public class ConfigX
    {
        /// <summary>
        /// Single throws unless the pda table has exactly one row, so every PDA_ method fails on an
        /// empty or multi-row table.
        /// </summary>
        public static string PDA_VendedorID(IUnitOfWork OC)
        {
            return OC.GetRepository<pda>().GetQuery().Single().vendedorID;
        }

        public static string PDA_Codpda(IUnitOfWork OC)
        {
            return OC.GetRepository<pda>().GetQuery().Single().codigo;
        }

        public static bool PDA_EnviarAuto(IUnitOfWork OC)
        {
            return OC.GetRepository<pda>().GetQuery().Single().enviadocsauto;
        }

        public static string PDA_bodegaID(IUnitOfWork OC)
        {
            return OC.GetRepository<pda>().GetQuery().Single().bodegaID;
        }

        public static int PDA_empresaID(IUnitOfWork OC)
        {
            return OC.GetRepository<pda>().GetQuery().Single().empresaID;
        }

        public static string PDA_NombreTecnico(IUnitOfWork OC)
        {
            string trabajadorID = PDA_VendedorID(OC);
            // Single throws when no tercero, or more than one, has the device's vendedorID as its
            // id.
            var b = OC.GetRepository<tercero>().GetQuery(t => t.id.Equals(trabajadorID)).Single();
            return b.nombrecompleto;
        }

        public static string PDA_dptoBodegaID(IUnitOfWork OC)
        {
            var bodegadispositivoID = PDA_bodegaID(OC);
            var bde = OC.GetRepository<bodega>().Get(bod => bod.codigo.Equals(bodegadispositivoID));
            return bde.dptoID;
        }
    }
}
