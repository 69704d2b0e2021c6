using ERP.Entities.Mobile;
using Fennetix.Common.Data.Core.Repositories;
using System;
using System.Linq;


namespace ERP.Sales.Mobile
{
    public class ConfigXX
    {

        public static string PDA_VendedorID(IUnitOfWork OC)
        {
            // Single requires exactly one pda row; zero or several rows throw.
            return OC.GetRepository<pda>().GetQuery().Single().vendedorID;
        }
        public static bool PDA_EnviarAuto(IUnitOfWork OC)
        {
            return OC.GetRepository<pda>().GetQuery().Single().enviadocsauto;
        }
        /// <summary>
        /// Esta es la bodega de donde sale la mercancia del vendedor
        /// </summary>
        public static string PDA_bodegaID(IUnitOfWork OC)
        {
            return OC.GetRepository<pda>().GetQuery().Single().bodegaID;
        }

        /// <summary>
        /// Esta el empresa que tiene el usuario en el telefono
        /// </summary>
        public static int PDA_empresaID(IUnitOfWork OC)
        {
            return OC.GetRepository<pda>().GetQuery().Single().empresaID;
        }

        /// <summary>
        /// Este es el departamento de donde sale la mercancia del vendedor
        /// </summary>
        public static string PDA_dptoBodegaID(IUnitOfWork OC)
        {
            // The department comes from the device's warehouse record; no matching bodega means
            // bod is null and reading dptoID throws.
            var bodegadispositivoID = PDA_bodegaID(OC);
            var bod = OC.GetRepository<bodega>().Get(b => string.Equals(b.codigo, bodegadispositivoID));
            return bod.dptoID;
        }

    }
}
