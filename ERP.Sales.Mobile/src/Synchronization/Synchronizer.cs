/*
 * Copies one table from the sales service into the device's local database, either as a full
 * reload or by applying the changes made since the stored table version. SynchronizeAsync reads
 * that version from versiontabla and picks a mode. In a full reload it clears the local table and
 * adds every fetched row; otherwise it passes each row to ProccesRow, which uses the overridable
 * GetLocalEntity and ShouldDelete to remove, add or update it. Rows come from GetRemoteTable,
 * which chooses a service call by the local type name. The run then records the new version,
 * commits both repositories together and, for the two balance tables, confirms the sync with the
 * service. UOWBase, SalesService and DeviceID must be set first, and State, Progress and SyncError
 * report the outcome.
 */
using Fennetix.Common.Data.Core.Repositories;
using Fennetix.Common.Synchronization;
using ERP.Constants;
using ERP.Core.Mobile;
using ERP.DAL.Mobile.Repositories;
using ERP.Entities.Mobile;
using ERP.Entities.Mobile.Results;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace ERP.Sales.Mobile.Synchronization
{
	/// <summary>
	/// TLocal is the entity stored on the device and TRemote the entity returned by the service;
	/// both need a parameterless constructor so that new local rows can be created.
	/// </summary>
	public class Synchronizer<TLocal, TRemote> : SynchronizerBase 
		where TLocal : class, new() 
		where TRemote : class, new()
	{
		private int lastVersion = 0;

		public Synchronizer () : base(typeof(TLocal), typeof (TRemote))
		{
			
		}

		public string DeviceID
		{
			get;
			set;
		}

		public SalesModel SalesService
		{
			get;set;
		}

		public override IUnitOfWork UOWBase
        {
            get
            {
                return base.UOWBase;
            }

            set
            {
				// Rejecting every other unit of work keeps the cast in UOW valid for any value
				// assigned through this property.
				if (!(value is UnitOfWorkSL))
				{
					throw new ArgumentException("La propiedad debe asignarse con un objeto de tipo UnitOfWorkSL", "UOWBase");
				}
                base.UOWBase = value;
            }
        }

		public UnitOfWorkSL UOW
		{
			// If nothing has been assigned, this returns null and the first repository call in
			// SynchronizeAsync fails.
			get { return (UnitOfWorkSL) this.UOWBase; }
		}

		public override async Task SynchronizeAsync()
		{
			// Tracking starts before the try block, and the finally block always closes it,
			// whatever happens in between.
			this.StartTracking();
			this.SyncError = null;
			this.State = SyncState.Starting;

			// This runs outside the try block, so a missing unit of work throws to the caller
			// instead of being recorded in SyncError.
			RepositorySL<TLocal> localREPO = UOW.GetRepositorySL<TLocal>();
			try
			{
				versiontabla localTableVersion = await UOW.versiontablaRep.GetAsyncTableQuery().Where(vr => vr.nombre.Equals(this.EntityName)).FirstOrDefaultAsync();
				// With no version row the run starts from 0; a stored version of 57 is passed to
				// the service as 57.
				this.lastVersion = localTableVersion == null ? 0 : localTableVersion.version;
				this.State = SyncState.Recovering_version;
				
				// A stored version of -1 forces a full reload even when changes-only was
				// requested. ChangesOnly stays false for the rest of the run, including the
				// full-load flag sent to the service.
				if (this.ChangesOnly && this.lastVersion==-1)
				{
					this.ChangesOnly = false;
				}
				if (!this.ChangesOnly)
				{
					// The row count is taken before the delete so it can report how many rows the
					// reload replaced.
					CountToDelete = await localREPO.CountAsync();
					this.State = SyncState.Deleting;
					// Clearing the table first lets every fetched row be added without a lookup
					// for an existing match.
					await UOW.GetRepositorySL<TLocal>().DirectDeleteAllAsync();
				}
				this.State = SyncState.Getting_data;
				List<TRemote> remoteTable = await this.GetRemoteTable(SalesService);
				this.State = SyncState.Saving;
				int count = 0;
				foreach (TRemote remoteEntity in remoteTable)
				{
					count++;
					// In a full reload each remote row is copied into a fresh entity, with true as
					// the third argument, as ProccesRow also does for new rows.
					if (!this.ChangesOnly)
					{
						var entityLocal = new TLocal();

						this.CopyEntity(remoteEntity, entityLocal, true);
						localREPO.Add(entityLocal);
					}
					else {
						ProccesRow(UOW, remoteEntity, localREPO);
					}
					// Progress is the share of rows handled so far: with 250 rows and a step of 50
					// it reads 20 at row 50 and 100 at row 250.
					if (count % IterationsToProgressStep == 0)
					{
						this.Progress = Convert.ToInt32((double)count / remoteTable.Count * 100d);
					}
				}
                // Setting 100 here covers an empty result and a final stretch of rows shorter than
                // one step.
                this.Progress = 100d;
				// The first successful run for a table adds its version row, and later runs update
				// it.
				if (localTableVersion == null)
				{
					versiontabla newvt = new versiontabla();
					newvt.nombre = this.EntityName;
					// If the cast throws OverflowException, the catch block records it before the
					// commit below, so this run never reaches SaveRepoAsync.
					newvt.version = checked((int)this.currentServerVersion); //Es probable que se produzca un overflow con versiones mayores a 2*10^10
					UOW.versiontablaRep.Add(newvt);
				}
				else
				{
					localTableVersion.version = checked((int)this.currentServerVersion); //Es probable que se produzca un overflow con versiones mayores a 2*10^10
					UOW.versiontablaRep.Update(localTableVersion);
				}
				// The pending entries are counted before the commit, so this is the number of
				// changes staged in this run.
				this.CountToSave = localREPO.GetEntries().Count();
				this.State = SyncState.Committing;
				// The table's rows and its new version are committed in one call, so the stored
				// version moves forward only with its data.
				await UOW.SaveRepoAsync(typeof(TLocal), typeof(versiontabla));
				// The count taken after the commit is the number of rows the table now holds.
				CountFinal = await localREPO.CountAsync();

                this.State = SyncState.Finishing;
                // Balance tables need a confirmation call after the commit; State shows
                // Applying_patch while it runs.
                if (typeof(TLocal) == typeof(saldosart))
                {
                    this.State = SyncState.Applying_patch;
                    await SalesService.GetConfirmar_sync_saldosart(this.DeviceID);
                    this.State = SyncState.Finishing;
                }
			    if (typeof(TLocal) == typeof(saldoscxc))
			    {
			        this.State = SyncState.Applying_patch;
			        await SalesService.GetConfirmar_sync_saldosCXC(this.DeviceID);

			        // Local cash receipts with their revision results are sent to the service,
			        // which returns the receipts it has confirmed and posted.
			        var dr2enviar = UOW.documentoRep.GetDocumentRevisedResults(ClasesComprobante.ReciboDeCaja.Codigo);
			        dr2enviar = await SalesService.GetConfirmedAndPostedCashReceipt(ConfigX.PDA_VendedorID(UOW), dr2enviar);

			        foreach (DocumentRevisedResult drecservidor in dr2enviar)
			        {
			            // Each returned receipt is matched to its local document by tipo and
			            // numero; one that is not found is skipped.
			            documento d2mod = UOW.documentoRep.Get(t => t.tipo.Equals(drecservidor.tipo) & t.numero.Equals(drecservidor.numero));
			            if (d2mod != null)
			            {
			                d2mod.revisado = drecservidor.revisado;
			                UOW.documentoRep.Update(d2mod);
			                // Each updated document is saved on its own, so documents already
			                // saved stay saved if a later one fails.
			                await UOW.SaveAsync();
			            }
			        }

			        this.State = SyncState.Finishing;
                }
			}
			catch (Exception e)
			{
				// The messages of the whole inner-exception chain are joined: an outer "A"
				// wrapping an inner "B" gives "AB".
				string errorExeption = e.Message;
				while (e.InnerException != null)
				{
					errorExeption = errorExeption + e.InnerException.Message;
					// Because e is reassigned down the chain, SyncError below receives the
					// innermost exception rather than the outer one.
					e = e.InnerException;
				}
				string trace = $"Error sincronizando datos de tabla {this.EntityName} ------- ESTADO: {State.ToString()}  ------->>> {errorExeption} ";
				// The trace above captures State before it is overwritten, so it names the step
				// that failed.
				this.State = SyncState.Error;
				this.SyncError = e;
			}
			finally
			{
				this.FinishTracking();
				
			}
		}

		protected void ProccesRow(UnitOfWorkSL uow, TRemote remoteEntity, RepositorySL<TLocal> localTable) 
		{
			// A deletion for a row that is not stored locally is ignored.
			if (this.ShouldDelete(remoteEntity))
			{
				var localEntity = this.GetLocalEntity(remoteEntity, uow);
				if (!Object.Equals(localEntity, null))
				{
					localTable.Remove(localEntity);
				}
			}
			else
			{
				var localEntity = this.GetLocalEntity(remoteEntity, uow);
				// No match means the row is new: it is copied as an insert and added; otherwise
				// its values are copied as an update onto the tracked entity.
				if (Object.Equals(localEntity, null))
				{
					localEntity = new TLocal();
					this.CopyEntity(remoteEntity, localEntity, true);
					localTable.Add(localEntity);
				}
				else {
					this.CopyEntity(remoteEntity, localEntity, false);
					localTable.Update(localEntity);
				}
			}
		}

		protected virtual TLocal GetLocalEntity(TRemote remoteEntity, UnitOfWorkSL uow)
		{
			// Without an override every non-deleted change is added as a new row, and deletions
			// find nothing to remove.
			return null;
		}

		protected virtual bool ShouldDelete(TRemote remoteEnt)
		{
			// The delete flag is read by reflection from a public instance property named
			// sg_accion on the runtime type, so types without that property are never deleted.
			Type remoteType = remoteEnt.GetType();
			PropertyInfo propertyAction = remoteType.GetProperties(BindingFlags.Instance | BindingFlags.Public).FirstOrDefault(t => t.Name == "sg_accion");

            if (propertyAction != null)
            {
                // A null property value stays null and so never equals the delete code; any other
                // value is compared in its string form.
                var valueAction = propertyAction.GetValue(remoteEnt) != null ? Convert.ToString(propertyAction.GetValue(remoteEnt)) : null;

                if (valueAction == OperacionesCRUD.Delete.Codigo)
                {
                    return true;
                }
            }
            return false;
		}

		private async Task<List<TRemote>> GetRemoteTable(SalesModel service)
		{
            object remoteDataTable  = null;
			// Types are matched by their simple name only. Most calls pass the full-load flag and
			// the stored version, and some also pass the device id.
			if (this.LocalType.Name == typeof(pda).Name)
			{
				remoteDataTable = await service.GetPda(DeviceID);
			}
            else if (this.LocalType.Name == typeof(empresa).Name)
            {
                // The company service call returns a single entity, so it is wrapped in a
                // one-element list for the cast at the end.
                remoteDataTable = new List<empresa> { await service.GetEmpresa(ConfigX.PDA_empresaID(UOW)) };
            }
			else if (this.LocalType.Name == typeof(paramconfig).Name)
			{
				remoteDataTable = await service.GetParamconfig(DeviceID);
			}
			else if (this.LocalType.Name == typeof(tipodoc).Name)
			{
				remoteDataTable = await service.GetTipodoc(DeviceID);
			}
			else if (this.LocalType.Name == typeof(dpto).Name)
			{
				remoteDataTable = await service.GetDpto(!ChangesOnly, lastVersion);
			}
			else if (this.LocalType.Name == typeof(ciudad).Name)
			{
                remoteDataTable = await service.GetCiudad(!ChangesOnly, lastVersion);
			}
			else if (this.LocalType.Name == typeof(barrio).Name)
			{
                remoteDataTable = await service.GetBarrio(!ChangesOnly, lastVersion);
			}
			else if (this.LocalType.Name == typeof(linea).Name)
			{
				remoteDataTable = await service.GetLinea(!ChangesOnly, lastVersion);
			}
			else if (this.LocalType.Name == typeof(marca).Name)
			{
				remoteDataTable = await service.GetMarca(!ChangesOnly, lastVersion, DeviceID);
			}
			else if (this.LocalType.Name == typeof(grupo).Name)
			{
				remoteDataTable = await service.GetGrupo(!ChangesOnly, lastVersion, DeviceID);
			}
			else if (this.LocalType.Name == typeof(ccosto).Name)
			{
                remoteDataTable = await service.GetCcosto(!ChangesOnly, lastVersion);
			}
			else if (this.LocalType.Name == typeof(codbar).Name)
			{
                remoteDataTable = await service.GetCodbar(!ChangesOnly, lastVersion);
			}
			else if (this.LocalType.Name == typeof(bodega).Name)
			{
                remoteDataTable = await service.GetBodega(!ChangesOnly, lastVersion);
			}
			else if (this.LocalType.Name == typeof(articulobase).Name)
			{
				remoteDataTable = await service.GetArticulobase(!ChangesOnly, lastVersion, DeviceID);
			}
			else if (this.LocalType.Name == typeof(articulo).Name)
			{
				remoteDataTable = await service.GetArticulo(!ChangesOnly, lastVersion, DeviceID);
			}
			else if (this.LocalType.Name == typeof(presentacion).Name)
			{
				remoteDataTable = await service.GetPresentacion(!ChangesOnly, lastVersion, DeviceID);
			}
			else if (this.LocalType.Name == typeof(articulotiporelacion).Name)
			{
                remoteDataTable = await service.GetArticuloTipoRelacion(!ChangesOnly, lastVersion);
			}
			else if (this.LocalType.Name == typeof(articulorelacion).Name)
			{
				remoteDataTable = await service.GetArticuloRelacion(!ChangesOnly, lastVersion, DeviceID);
			}
			else if (this.LocalType.Name == typeof(arttag).Name)
			{
				remoteDataTable = await service.GetArttag(!ChangesOnly, lastVersion, DeviceID);
			}
			else if (this.LocalType.Name == typeof(articuloarttag).Name)
			{
				remoteDataTable = await service.GetArticuloarttag(!ChangesOnly, lastVersion, DeviceID);
			}
			else if (this.LocalType.Name == typeof(artkit).Name)
			{
				remoteDataTable = await service.GetArtkit(!ChangesOnly, lastVersion);
			}
			else if (this.LocalType.Name == typeof(seguimientoimagen).Name)
			{
				remoteDataTable = await service.GetSeguimientoimagen(!ChangesOnly, lastVersion);
			}
			else if (this.LocalType.Name == typeof(artspromo).Name)
			{
				remoteDataTable = await service.GetArtspromo(!ChangesOnly, lastVersion);
			}
            else if (this.LocalType.Name == typeof(condicionpromo).Name)
            {
                remoteDataTable = await service.GetCondicionpromo(!ChangesOnly, lastVersion);
            }
            else if (this.LocalType.Name == typeof(grupopromo).Name)
            {
                remoteDataTable = await service.GetGrupopromo(!ChangesOnly, lastVersion);
            }
            else if (this.LocalType.Name == typeof(promocion).Name)
            {
                remoteDataTable = await service.GetPromocion(!ChangesOnly, lastVersion);
            }
			else if (this.LocalType.Name == typeof(listprecio).Name)
			{
				remoteDataTable = await service.GetListprecio(!ChangesOnly, lastVersion);
			}
			else if (this.LocalType.Name == typeof(precio).Name)
			{
				remoteDataTable = await service.GetPrecio(!ChangesOnly, lastVersion, DeviceID);
			}
			else if (this.LocalType.Name == typeof(zona).Name)
			{
				remoteDataTable = await service.GetZona(!ChangesOnly, lastVersion);
			}
			else if (this.LocalType.Name == typeof(tercero).Name)
			{
				remoteDataTable = await service.GetTercero(!ChangesOnly, lastVersion, DeviceID);
			}
			else if (this.LocalType.Name == typeof(cliente).Name)
			{
				remoteDataTable = await service.GetCliente(!ChangesOnly, lastVersion, DeviceID);
			}
			else if (this.LocalType.Name == typeof(grupoter).Name)
			{
				remoteDataTable = await service.GetGrupoTer(!ChangesOnly, lastVersion);
			}
			else if (this.LocalType.Name == typeof(tergrupo).Name)
			{
				remoteDataTable = await service.GetTergrupo(!ChangesOnly, lastVersion, DeviceID);
			}
			else if (this.LocalType.Name == typeof(rutavenprogramaciondia).Name)
			{
				// This table is fetched for the device's seller over a window from today to five
				// days ahead, regardless of mode or version; on 2 March the window is "…/03/02" to
				// "…/03/07" in yyyy/MM/dd form.
				remoteDataTable = await service.GetRutavenProgramacionDia(ConfigX.PDA_VendedorID(UOW), DateTime.Now.ToString("yyyy/MM/dd", System.Globalization.CultureInfo.InvariantCulture), DateTime.Now.AddDays(5).ToString("yyyy/MM/dd", System.Globalization.CultureInfo.InvariantCulture));
			}
			else if (this.LocalType.Name == typeof(fpago).Name)
			{
				remoteDataTable = await service.GetFpago(!ChangesOnly, lastVersion, DeviceID);
			}
			else if (this.LocalType.Name == typeof(condipago).Name)
			{
                remoteDataTable = await service.GetCondipago(!ChangesOnly, lastVersion);
			}
			else if (this.LocalType.Name == typeof(tarete).Name)
			{
				remoteDataTable = await service.GetTarete(!ChangesOnly, lastVersion, DeviceID);
			}
			else if (this.LocalType.Name == typeof(tariva).Name)
			{
				remoteDataTable = await service.GetTariva(!ChangesOnly, lastVersion);
			}
			else if (this.LocalType.Name == typeof(tarbomb).Name)
			{
				remoteDataTable = await service.GetTarbomb(!ChangesOnly, lastVersion);
			}
			else if (this.LocalType.Name == typeof(tarica).Name)
			{
				remoteDataTable = await service.GetTarica(!ChangesOnly, lastVersion, DeviceID);
			}
			else if (this.LocalType.Name == typeof(concepto).Name)
			{
				remoteDataTable = await service.GetConcepto(!ChangesOnly, lastVersion);
			}
			else if (this.LocalType.Name == typeof(saldoscxc).Name)
			{
                // Receivable balances are fetched by device alone, whatever the mode or stored
                // version.
                remoteDataTable = await service.GetSaldoscxc2(DeviceID, true, string.Empty, string.Empty);
			}
			else if (this.LocalType.Name == typeof(saldosart).Name)
			{
                // The warehouse list is the device's own warehouse plus the main warehouse when
                // one is set and different: "B1" with main "B0" gives "B1,B0".
                string bodCodigo = ConfigX.PDA_bodegaID(UOW);
                InventoryCompanySettings inventarioCompSettings = new InventoryCompanySettings(UOW);
                string bodcodigoprin = inventarioCompSettings.BodegaPrincipalID.Value;
                string Bodegaid = bodCodigo;
                if (!String.IsNullOrEmpty(bodcodigoprin) && bodCodigo != bodcodigoprin)
                {
                    Bodegaid += "," + bodcodigoprin;
                }
				remoteDataTable = await service.GetSaldosart(DeviceID, !ChangesOnly, DateTime.Now.Date, string.Empty, Bodegaid);
			}
			else if (this.LocalType.Name == typeof(estadisticas1).Name)
			{
				remoteDataTable = await service.GetEstadisticas1(DeviceID);
			}
			else if (this.LocalType.Name == typeof(estadisticas2).Name)
			{
				remoteDataTable = await service.GetEstadisticas2(DeviceID);
			}
			else {
				// An unconfigured type throws here, and SynchronizeAsync records it as a sync
				// error.
				throw new Exception("La sincronización de la entidad no se ha configurado. Entidad: " + this.LocalType.Name + ". Sincronizacion Base.");
			}
			// The cast throws InvalidCastException if the service result is not exactly a
			// List<TRemote>.
			return (List<TRemote>) remoteDataTable;
		}
        public Synchronizer<TLocal, TRemote> GetLocalEntityFluent(Func<TRemote, UnitOfWorkSL, bool, TLocal> expr)
        {
            // The delegate is stored and the synchronizer itself is returned, so the setters can
            // be chained after construction.
            this._GetLocalEntityFluent = expr;
            return this;
        }
        public Synchronizer<TLocal, TRemote> ShouldDeleteFluent(Func<TRemote, bool> expr)
        {
            this._ShouldDeleteFluent = expr ;
            return this;
        }
        private Func<TRemote, UnitOfWorkSL, bool, TLocal> _GetLocalEntityFluent = null;
        private Func<TRemote, bool> _ShouldDeleteFluent = null;
    }
}
