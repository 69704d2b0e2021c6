/*
 * Supplies the base sync manager with everything specific to the sales app: the per-entity
 * synchronizers, the tables that are always downloaded in full, the list of tables the server
 * reports as changed, and a check that runs before syncing. The constructor stores the service
 * model and device ID, and every synchronizer is handed both. To find changed tables, the local
 * version rows are sent to the server, the versions it returns are copied into those rows and
 * saved, and the table names are returned. Before a sync, documents already sent may be deleted,
 * and a full run is refused while local documents remain.
 */
using Fennetix.Common.Data.Core.Repositories;
using Fennetix.Common.Synchronization;
using ERP.Core.Mobile.Exceptions;
using ERP.DAL.Mobile.Repositories;
using ERP.Entities.Mobile;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Sales.Mobile.Synchronization
{
    public class SynchronizerManager : SynchronizerManagerBase
    {
        /// <summary>
        /// Both properties are assigned before InitializeSynchronizers runs, because each
        /// synchronizer copies SalesService and DeviceID when it is created and would otherwise
        /// receive null.
        /// </summary>
        public SynchronizerManager(UnitOfWorkSL uow, SalesModel salesModel, string deviceID) : base(uow)
        {
            this.SalesService = salesModel;
            this.DeviceID = deviceID;
            InitializeSynchronizers();
        }

        /// <summary>
        /// Unidad de trabajo
        /// </summary>
        public override IUnitOfWork UOWBase
        {
            get
            {
                return base.UOWBase;
            }
            set
            {
                // Rejects any other unit-of-work type, and also null, since an is-test is false
                // for null; this keeps the cast in UOW from failing.
                if (!(value is UnitOfWorkSL))
                {
                    throw new System.ArgumentException("La propiedad debe asignarse con un objeto de tipo UnitOfWorkSL", "UOWBase");
                }
                base.UOWBase = value;
            }
        }
        /// <summary>
        /// Unidad de trabajo
        /// </summary>
        public UnitOfWorkSL UOW
        {
            get
            {
                // Relies on the setter check above; the cast throws if the stored value is of
                // another type.
                return (UnitOfWorkSL)UOWBase;
            }
        }
        public SalesModel SalesService { get; }
        public string DeviceID { get; }

        /// <summary>
        /// <para>Devuelve ROL_entidad para que sea sincronizados en cada proceso de sync</para>
        /// <para>En esta implementacion, para todas estas entidades se hace FULL-SYNC en cada proceso de sync.</para>
        /// </summary>
        public override string[] EntitiesToAlwaysFullSync
        {
            get
            {
                // A new array is built on every read, so a caller that changes it does not affect
                // later reads. saldoscxc and saldosart also appear in the long-running list.
                return new string[]
                {
                    "estadisticas2",
                    "saldoscxc", 
                    "paramconfig",
                    "empresa",
                    "pda",
                    "saldosart",
                    "rutavenprogramaciondia",
                };
            }
        }

        /// <summary>
        /// Devuelve las tablas que han sido modificadas 
        /// </summary>
        /// <returns>Lista de nombres de las tablas que han sido modificadas en el servidor</returns>
        public override async Task<List<string>> GetNotificationRemoteChangeTables()
        {
            var versiontablaRep = UOW.versiontablaRep;

            // Every local version row is loaded into memory and sent to the server, so the server
            // can answer which tables differ.
            var tablasEnDispositivo = versiontablaRep.GetQuery().ToList();
            var tupleTablesChanged = new List<string>();

            List<versiontabla> c = null;
            try
            {
                // The server answers with version rows for the tables it considers changed.
                c = await SalesService.GetNotificationRemoteChangeTables(tablasEnDispositivo);
            }
            catch (Exception ex)
            {
                throw ex;
            }

            // tipodoc is always treated as changed. If the server did not list it and the device
            // has a tipodoc row, that local row is appended. For example, a server answer of
            // [precio] becomes [precio, tipodoc].
            if (!c.Any(t => t.nombre == "tipodoc"))
            {
                var tblTipodoc = tablasEnDispositivo.SingleOrDefault(t => t.nombre == "tipodoc");
                if (tblTipodoc != null)
                    c.Add(tblTipodoc);
            }
            foreach (var tblremote in c)
            {
                // Matches by nombre. SingleOrDefault throws if the device holds two rows with the
                // same name.
                var tblLocal = tablasEnDispositivo.SingleOrDefault(t => t.nombre == tblremote.nombre);
                // For the appended tipodoc row, tblLocal and tblremote are the same object, so its
                // version stays unchanged.
                tblLocal.version = tblremote.version;
                versiontablaRep.Update(tblLocal);
                tupleTablesChanged.Add(tblLocal.nombre);
            }

            // Only the versiontabla repository is saved, once, after every row has been updated.
            await UOW.SaveRepoAsync(typeof(versiontabla));

            // Names come back in the server's order, with tipodoc last when it was appended.
            return tupleTablesChanged;
        }
        protected override async Task<int> GetVersionSyncActual()
        {

            // Passes the server's current sync version straight through.
            return await SalesService.GetVersionSyncActual();
        }
        /// <summary>
        /// Devuelve sincronizer acorde al Entity
        /// </summary>
        protected override void InitializeSynchronizers()
        {
            // Every synchronizer gets the same service model and device ID. An entity added later
            // needs its own line here with both properties set.
            Synchronizers.Add(new pda_synchronizer() { SalesService = SalesService, DeviceID = DeviceID });
            Synchronizers.Add(new empresa_synchronizer() { SalesService = SalesService, DeviceID = DeviceID });

            Synchronizers.Add(new paramconfig_synchronizer() { SalesService = SalesService, DeviceID = DeviceID });
            Synchronizers.Add(new tipodoc_synchronizer() { SalesService = SalesService, DeviceID = DeviceID });
            Synchronizers.Add(new dpto_synchronizer() { SalesService = SalesService, DeviceID = DeviceID });
            Synchronizers.Add(new ciudad_synchronizer() { SalesService = SalesService, DeviceID = DeviceID });
            Synchronizers.Add(new barrio_synchronizer() { SalesService = SalesService, DeviceID = DeviceID });
            Synchronizers.Add(new linea_synchronizer() { SalesService = SalesService, DeviceID = DeviceID });
            Synchronizers.Add(new marca_synchronizer() { SalesService = SalesService, DeviceID = DeviceID });
            Synchronizers.Add(new grupo_synchronizer() { SalesService = SalesService, DeviceID = DeviceID });
            Synchronizers.Add(new ccosto_synchronizer() { SalesService = SalesService, DeviceID = DeviceID });
            Synchronizers.Add(new bodega_synchronizer() { SalesService = SalesService, DeviceID = DeviceID });
            Synchronizers.Add(new articulobase_synchronizer() { SalesService = SalesService, DeviceID = DeviceID });
            Synchronizers.Add(new articulo_synchronizer() { SalesService = SalesService, DeviceID = DeviceID });
            Synchronizers.Add(new articulorelacion_synchronizer() { SalesService = SalesService, DeviceID = DeviceID });
            Synchronizers.Add(new articulotiporelacion_synchronizer() { SalesService = SalesService, DeviceID = DeviceID });
            Synchronizers.Add(new presentacion_synchronizer() { SalesService = SalesService, DeviceID = DeviceID });
            Synchronizers.Add(new codbar_synchronizer() { SalesService = SalesService, DeviceID = DeviceID });
            Synchronizers.Add(new artkit_synchronizer() { SalesService = SalesService, DeviceID = DeviceID });
            Synchronizers.Add(new seguimientoimagen_synchronizer() { SalesService = SalesService, DeviceID = DeviceID });


            Synchronizers.Add(new arttag_synchronizer() { SalesService = SalesService, DeviceID = DeviceID });
            Synchronizers.Add(new articuloarttag_synchronizer() { SalesService = SalesService, DeviceID = DeviceID });
            Synchronizers.Add(new artspromo_synchronizer() { SalesService = SalesService, DeviceID = DeviceID });
            Synchronizers.Add(new condicionpromo_synchronizer() { SalesService = SalesService, DeviceID = DeviceID });
            Synchronizers.Add(new grupopromo_synchronizer() { SalesService = SalesService, DeviceID = DeviceID });
            Synchronizers.Add(new promocion_synchronizer() { SalesService = SalesService, DeviceID = DeviceID });

            Synchronizers.Add(new listprecio_synchronizer() { SalesService = SalesService, DeviceID = DeviceID });
            Synchronizers.Add(new precio_synchronizer() { SalesService = SalesService, DeviceID = DeviceID });

            Synchronizers.Add(new zona_synchronizer() { SalesService = SalesService, DeviceID = DeviceID });
            Synchronizers.Add(new grupoter_synchronizer() { SalesService = SalesService, DeviceID = DeviceID });
            Synchronizers.Add(new tergrupo_synchronizer() { SalesService = SalesService, DeviceID = DeviceID });
            Synchronizers.Add(new tercero_synchronizer() { SalesService = SalesService, DeviceID = DeviceID });
            Synchronizers.Add(new cliente_synchronizer() { SalesService = SalesService, DeviceID = DeviceID });
            Synchronizers.Add(new Rutavenprogramaciondia_synchronizer() { SalesService = SalesService, DeviceID = DeviceID });

            Synchronizers.Add(new fpago_synchronizer() { SalesService = SalesService, DeviceID = DeviceID });
            Synchronizers.Add(new condipago_synchronizer() { SalesService = SalesService, DeviceID = DeviceID });
            Synchronizers.Add(new tarete_synchronizer() { SalesService = SalesService, DeviceID = DeviceID });
            Synchronizers.Add(new tariva_synchronizer() { SalesService = SalesService, DeviceID = DeviceID });
            Synchronizers.Add(new tarbomb_synchronizer() { SalesService = SalesService, DeviceID = DeviceID });
            Synchronizers.Add(new tarica_synchronizer() { SalesService = SalesService, DeviceID = DeviceID });


            Synchronizers.Add(new concepto_synchronizer() { SalesService = SalesService, DeviceID = DeviceID });
            Synchronizers.Add(new saldoscxc_synchronizer() { SalesService = SalesService, DeviceID = DeviceID });
            Synchronizers.Add(new saldosart_synchronizer() { SalesService = SalesService, DeviceID = DeviceID });


            // The entities named in this list and the long-running list all have synchronizers
            // registered above.
            FirstOfAllSynchronizers.Add(GetSynchronizer<pda>());
            FirstOfAllSynchronizers.Add(GetSynchronizer<paramconfig>());
            FirstOfAllSynchronizers.Add(GetSynchronizer<empresa>());

            // Seven entities are marked long-running: article data, prices, and both balance
            // tables.
            LongRunningSynchronizers.Add(GetSynchronizer<articulobase>());
            LongRunningSynchronizers.Add(GetSynchronizer<articulo>());
            LongRunningSynchronizers.Add(GetSynchronizer<presentacion>());
            LongRunningSynchronizers.Add(GetSynchronizer<codbar>());
            LongRunningSynchronizers.Add(GetSynchronizer<precio>());
            LongRunningSynchronizers.Add(GetSynchronizer<saldosart>());

            LongRunningSynchronizers.Add(GetSynchronizer<saldoscxc>());


            // Runs only after all three lists have been filled.
            base.CheckSynchronizers();
        }
        /// <summary>
        /// Either returns true or throws ValidationException; it never returns false. If
        /// DeleteDocuments is off or there are no local documents, nothing is checked.
        /// </summary>
        protected override async Task<bool> ValidationsBeforeSynchronizing()
        {
            //Valida antes que no existan documentos pendientes si es el caso se Cancela proceso eso se hace así debido a que la tablas de la demás cantidad es muy grande ya que puede requerir tiempo excesivo de espera
            if (base.DeleteDocuments && (await UOW.documentoRep.CountAsync()) > 0)
            {
                try
                {
                    // Removes the documents that were already sent, before the remaining ones are
                    // counted.
                    await DocInfo.DeleteDocumentsSent(UOW);
                }
                catch (Exception ex)
                {
                    throw ex;
                }

                // When only changes are synced, the sync goes ahead even if unsent documents are
                // still stored.
                if (ChangesOnly)
                    return true;

                string MsgNoDlt = "Hay documentos NO enviados, no se puede sincronizar usando las opciones seleccionadas. Cambie las opciones o use el examinador para enviar los documentos pendientes.";

                // Example: with 3 unsent documents, the first exception is thrown. With 0 unsent
                // documents but rows still in documento, the second exception asks the user to try
                // again.
                if (DocInfo.CantDocsNoEnviados(UOW) > 0)
                {
                    throw new ValidationException(MsgNoDlt);
                }
                else if ((await UOW.documentoRep.CountAsync()) > 0)
                {
                    throw new ValidationException("Aún hay documentos en la BD local, intente de nuevo");
                }

            }            
            return true;
        }

        /// <summary>
        /// Método para probar y devolver datos descargados del server
        /// </summary>
        /// <returns></returns>
        public async Task<int> GetVersionSyncActualTest(SalesModel servicio)
        {

            // Queries the service passed in rather than SalesService, so another model can be
            // tested without changing this manager.
            return await servicio.GetVersionSyncActual();
        }
    }
}
