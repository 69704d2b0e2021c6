using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Transactions;

using Microsoft.EntityFrameworkCore;
using Microsoft.Data.SqlClient;
using ERP.Entities;
using ERP.Constants;
using ERP.DAL.Core.Audit;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Z.BulkOperations;

namespace ERP.DAL.Core
{
    public partial class ERPContext : DbContext, IERPContext
    {

        #region - METODOS PARA GRABAR LOS CAMBIOS BULK -

        /// <summary>
        /// When bulk saving is active the result is always 0, because the bulk call's count is not
        /// captured. Callers must not rely on the returned number in that mode.
        /// </summary>
        public override async Task<int> SaveChangesAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            int resSave = 0;
            if (BulkSaveChangesIsActivated)
            {
                // Procedemos a guardar los cambios
                await BulkSaveChangesAsync(false, cancellationToken);
            }
            else
            {
                resSave = await base.SaveChangesAsync(cancellationToken);
            }
            return resSave;
        }

        /// <summary>
        /// Guardar los cambios utilizando la libreria Z.BulkOperations , ¡¡¡¡ Esta libreria inserta los datos Saltandose el
        /// Check Constraint de la base de datos !!! , no funciona con bases de datos sin transaccion pendiente
        /// </summary>
        /// <returns></returns>
        public async Task BulkSaveChangesAsync(bool ignoreCheckConstraint = false, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (BulkSaveChangesIsActivated)
            {
                PreSaveChanges();
                // With ignoreCheckConstraint the copy options are replaced with KeepIdentity,
                // TableLock and KeepNulls. CheckConstraints is not in that set, so SQL Server does
                // not check CHECK constraints on the copied rows. Identity values set by the
                // application are kept, nulls stay null instead of taking column defaults, and the
                // whole table is locked for the copy. Without the flag the library's own options
                // stay as they are. BatchSize 2000 sends, for example, 5000 rows as batches of
                // 2000, 2000 and 1000.
                Action<BulkOperation> m = blk => { blk.BatchTimeout = 5600; blk.BatchSize = 2000; blk.SqlBulkCopyOptions = (ignoreCheckConstraint ? (int)(SqlBulkCopyOptions.KeepIdentity | SqlBulkCopyOptions.TableLock | SqlBulkCopyOptions.KeepNulls) : blk.SqlBulkCopyOptions); };
                await this.BulkSaveChangesAsync(m, cancellationToken);
                await PostSaveChangesAsync();
            }
            else
            {
                // This goes through the SaveChangesAsync override. The flag is already false here,
                // so that override ends in base.SaveChangesAsync.
                await SaveChangesAsync();
            }
        }
        /// <summary>
        /// Unlike BulkSaveChangesAsync, this always takes the bulk path, whatever
        /// BulkSaveChangesIsActivated says.
        /// </summary>
        public async Task BulkSaveChangesV2Async(bool ignoreCheckConstraint = false, CancellationToken cancellationToken = default(CancellationToken))
        {
            PreSaveChanges();
            Action<BulkOperation> m = blk => { blk.BatchTimeout = 5600; blk.BatchSize = 2000; blk.SqlBulkCopyOptions = (ignoreCheckConstraint ? (int)(SqlBulkCopyOptions.KeepIdentity | SqlBulkCopyOptions.TableLock | SqlBulkCopyOptions.KeepNulls) : blk.SqlBulkCopyOptions); };
            await this.BulkSaveChangesAsync(m, cancellationToken);
            await PostSaveChangesAsync();       
        }
               
        /// <summary>
        /// Guardar los cambios utilizando la libreria Z.BulkOperations , ¡¡¡¡ Esta libreria inserta los datos Saltandose el
        /// Check Constraint de la base de datos !!! , no funciona con bases de datos sin transaccion pendiente
        /// </summary>
        /// <returns></returns>
        public void BulkSaveChanges(bool ignoreCheckConstraint = false)
        {
            if (BulkSaveChangesIsActivated)
            {
                PreSaveChanges();
                // BatchSize is not set here, so the synchronous bulk save uses the library's
                // default batch size.
                Action<BulkOperation> m = blk => { blk.BatchTimeout = 5600; blk.SqlBulkCopyOptions = (ignoreCheckConstraint ? (int)(SqlBulkCopyOptions.KeepIdentity | SqlBulkCopyOptions.TableLock | SqlBulkCopyOptions.KeepNulls) : blk.SqlBulkCopyOptions); };
                this.BulkSaveChanges(m);
                PostSaveChanges();
            }
            else
            {
                SaveChanges();
            }
        }

        /// <summary>
        /// Only documento entries that are Added or Modified are collected. Deleted documents and
        /// every other type are left out.
        /// </summary>
        private void GetDbEntityEntriesConcurrencyToResolve()
        {
            // Hay que inicializar la propiedad para que no contenga los datos de guardados anteriormente
            this.DbEntityEntriesConcurrencyToResolve = new List<Microsoft.EntityFrameworkCore.ChangeTracking.EntityEntry>();
            // Sacamos todas las entidades que se han agregado o modificado en los datos en memoria (porque podemos pasar la entidad documento)
            List<EntityEntry> entityChangedTMP = ChangeTracker.Entries().Where(ct => ct.State == Microsoft.EntityFrameworkCore.EntityState.Added || ct.State == Microsoft.EntityFrameworkCore.EntityState.Modified).ToList();
            foreach (var dbEntityEntry in entityChangedTMP)
            {
                if (dbEntityEntry.Entity is ERP.Entities.documento)
                {
                    this.DbEntityEntriesConcurrencyToResolve.Add(dbEntityEntry);
                }
            }
        }

        #endregion

        #region - METODOS PARA SALVAR LOS CAMPOS DE AUDITORIA -

        /// <summary>
        /// Call this before saving. Afterwards entries become Unchanged, original values are
        /// replaced, and there would be nothing left to audit. It returns null when IsLocalPOS is
        /// set, and AuditOnAfterSaveChanges accepts null. Complete audit rows are added to logaudit
        /// here so they are saved with the same changes. Only entries that still have
        /// store-generated values are returned, to be finished after the save.
        /// </summary>
        private List<AuditEntry> GetAuditEntries()
        {
            if (this.IsLocalPOS)
                return null;

            // DetectChanges runs first so that snapshot-tracked edits show up in State and
            // IsModified before the entries are read.
            ChangeTracker.DetectChanges();
            var auditEntries = new List<AuditEntry>();
            Type[] tConceptos = { typeof(articulo), typeof(promocion), typeof(artspromo), typeof(condicionpromo), typeof(grupopromo), typeof(provart), typeof(provartdetalle), typeof(tercero), typeof(cliente), typeof(empleado), typeof(cuenta), typeof(tariva), typeof(tarica), typeof(tarete), typeof(tarbomb), typeof(tipodoc), typeof(formula), typeof(itformula), typeof(concepto), typeof(conceptofijo), typeof(contrato), typeof(histosalario), typeof(itnomi), typeof(favrecurrconfigprogramacion), typeof(favrecurrplantilladetalle), typeof(fideprograma), typeof(productloyaltyprogram) };
            foreach (var entry in ChangeTracker.Entries())
            {
                Type tt = entry.Entity.GetType();
                // Contains compares exact runtime types, so a subclass or proxy of a listed type
                // is not audited. Unchanged and Detached entries produce no audit row.
                if (tConceptos.Contains(tt) == false || entry.Entity is logaudit || (entry.State == EntityState.Detached || entry.State == EntityState.Unchanged))
                    continue;

                var auditEntry = new AuditEntry();
                auditEntry.TableName = entry.Metadata.GetTableName();
                auditEntry.DateTime = this.GetDateTimeWithElapsedTime();
                auditEntry.UserName = this.CurrentUser;
                auditEntries.Add(auditEntry);
                foreach (var property in entry.Properties)
                {
                    if (property.IsTemporary)
                    {
                        // value will be generated by the database, get the value after saving
                        auditEntry.TemporaryProperties.Add(property);
                        continue;
                    }
                    string propertyName = property.Metadata.Name;
                    // Key values are always recorded, whatever the state. Only int, long and
                    // string keys fill Idi, Idb or Idsk. With a composite key, a later part of the
                    // same type overwrites an earlier one.
                    if (property.Metadata.IsPrimaryKey())
                    {
                        auditEntry.KeyValues[propertyName] = property.CurrentValue;
                        if (property.CurrentValue is int)
                            auditEntry.Idi = (int)property.CurrentValue;
                        else if (property.CurrentValue is long)
                            auditEntry.Idb = (long)property.CurrentValue;
                        else if (property.CurrentValue is string)
                            auditEntry.Idsk = (string)property.CurrentValue;
                        continue;
                    }
                    switch (entry.State)
                    {
                        case EntityState.Added:
                            auditEntry.NewValues[propertyName] = property.CurrentValue;
                            auditEntry.OperationName = "insert";
                            break;
                        case EntityState.Deleted:
                            auditEntry.OldValues[propertyName] = property.OriginalValue;
                            auditEntry.OperationName = "delete";
                            break;
                        case EntityState.Modified:
                            // Only changed columns are recorded. If no column changed,
                            // OperationName is left unset.
                            if (property.IsModified)
                            {
                                auditEntry.OldValues[propertyName] = property.OriginalValue;
                                auditEntry.NewValues[propertyName] = property.CurrentValue;
                                auditEntry.OperationName = "update";
                            }
                            break;
                    }
                }
            }
            // Save audit entities that have all the modifications
            foreach (var auditEntry in auditEntries.Where(b => b.HasTemporaryProperties == false))
            {
                this.logaudit.Add(auditEntry.ToAudit());
            }
            // keep a list of entries where the value of some properties are unknown at this step
            return auditEntries.Where(b => b.HasTemporaryProperties == true).ToList();
        }

        private void AuditOnAfterSaveChanges(List<AuditEntry> auditEntries)
        {
            // A null or empty list means there are no store-generated values to wait for, so no
            // second save is needed.
            if (auditEntries == null || auditEntries.Any() == false)
                return;

            foreach (var auditEntry in auditEntries)
            {
                // Get the final value of the temporary properties
                foreach (var prop in auditEntry.TemporaryProperties)
                {

                    // The store-generated key is only known after the save, so the typed Id slots
                    // are filled here.
                    if (prop.Metadata.IsPrimaryKey())
                    {
                        auditEntry.KeyValues[prop.Metadata.Name] = prop.CurrentValue;
                        if (prop.CurrentValue is int)
                            auditEntry.Idi = (int)prop.CurrentValue;
                        else if (prop.CurrentValue is long)
                            auditEntry.Idb = (long)prop.CurrentValue;
                        else if (prop.CurrentValue is string)
                            auditEntry.Idsk = (string)prop.CurrentValue;
                    }
                    else
                    {
                        auditEntry.NewValues[prop.Metadata.Name] = prop.CurrentValue;
                    }
                }
                // Save the Audit entry
                this.logaudit.Add(auditEntry.ToAudit());
            }
            // This calls base.SaveChanges rather than this.SaveChanges, so any save override in
            // this class is skipped. It is a second round trip that writes only the completed
            // audit rows.
            base.SaveChanges();
        }

        public void PostSaveChanges()
        {
            // Nada que ejecutar
        }

        public async Task PostSaveChangesAsync()
        {
            // Task.Delay(0) completes at once. It only keeps the async signature.
            await Task.Delay(0);
        }

        #endregion

        // Preparar la Conexion Lanzando un evento de consulta sencilla
        public async Task InitializeConnection()
        {
            // The simple query opens the connection and builds the model ahead of real work. First
            // throws if empresa has no rows.
            await Task.Run(() => { var empresas = this.empresa.Select(emp => emp.id).First(); });
        }

        /// <summary>
        /// Regresa un DateTime con la hora de SQL Server
        /// </summary>
        /// <returns></returns>
        public DateTime GetDateTime()
        {
            // GETDATE returns the server's local time, not UTC.
            return this.ExecuteDbCommandScalar<DateTime>("SELECT GETDATE()");
        }

        /// <summary>
        ///  Retorna la fecha en la misma hora que tiene el SQL Server. La hora del SQL server se consulta una unica
        ///  vez al iniciar y a partir de ahi se le suma el tiempo transcurrido medido con un 'Stopwatch', manteniendo
        ///  la sincronia del tiempo. Con la variable 'millisecondsToAdd' se puede ajustar la hora tomada, si
        ///  colocamos '-1' no se modifica.
        /// </summary>
        /// <param name="millisecondsToAdd">Milisegundos que se suman a la hora tomada del SQL, si se coloca <para /> 
        /// '-1' no se modifica.</param>
        /// <returns></returns>
        public DateTime GetDateTimeWithElapsedTime(int millisecondsToAdd = -1)
        {
            // Si aún no hemos tomado la hora del servidor SQL a esta execution se procede a tomarla y a 
            // reiniciar el 'Stopwatch'.
            if (this.ServerDateTime.HasValue == false)
            {
                // The first call reads the server clock once and starts the Stopwatch. On that
                // call millisecondsToAdd is ignored, because only the else branch applies it.
                ServerDateTime = GetDateTime();
                Stopwatch = Stopwatch.StartNew();
            }
            else if (millisecondsToAdd != -1)
                // OJO si hay un '-1' no hay que modificar la 'ServerDateTime' y mantenemos la tomada desde al SQL server.
                ServerDateTime = ServerDateTime.Value.AddMilliseconds(millisecondsToAdd);
            // Later calls return the stored server time plus elapsed local time. For example, a
            // first read of 10:00:00.000 gives 10:00:01.500 after 1500 ms. A shift is added to the
            // stored base and stays for every later call. A call with 200 after those 1500 ms
            // returns 10:00:01.700, and the next call with 200 adds another 200. Because -1 means
            // no change, a shift of exactly -1 ms cannot be requested.
            return ServerDateTime.Value.Add(Stopwatch.Elapsed);
        }

        /// <summary>
        /// Regresa un Long de la version actual de la Base de Datos (Change Tracking) esta información
        /// depende del módulo de Change Tracking y debe estar habilitado para que esta función responda
        /// </summary>
        /// <returns></returns>
        public long GetChangeTrackingCurrentVersion()
        {
            // CHANGE_TRACKING_CURRENT_VERSION returns NULL when change tracking is not enabled on
            // the database.
            return this.ExecuteDbCommandScalar<long>("SELECT CHANGE_TRACKING_CURRENT_VERSION()");
        }

        /// <summary>
        /// Guarda la informacion client server de la aplicacion que estamos Ejecutando
        /// </summary>
        /// <param name="configAppData"></param>
        public void SetConfigAppDataAccess(ConfigAppDataAccess configAppData)
        {
            this._AppDataAccessInfo = configAppData;
        }

        /// <summary>
        /// Bloqueo a Nivel de Tabla especifica utilizando en una indicadora
        /// </summary>
        /// <param name="isActivatedControl"></param>
        /// <returns></returns>
        public async Task<bool> GetLockIndicatorAsync(bool isActivatedControl)
        {
            // Adquirir lock u obtener timeout
            if (isActivatedControl)
            {
                try
                {
                    // TABLOCKX holds an exclusive lock on lockflag until the surrounding
                    // transaction ends. Outside a transaction it is released when this statement
                    // finishes, so it only serializes callers that run inside one. Any failure
                    // returns false, whether it is a lock timeout, a deadlock or a missing table.
                    await this.Database.ExecuteSqlRawAsync("SELECT 1 FROM lockflag WITH(TABLOCKX)");
                }
                catch
                {
                    return false;
                }
            }
            return true;
        }

        public bool GetLockIndicator(bool isActivatedControl)
        {
            // Adquirir lock u obtener timeout
            if (isActivatedControl)
            {
                try
                {
                    // This is the same rule as the async version. Every exception becomes false,
                    // and no exception escapes to the caller.
                    this.Database.ExecuteSqlRaw("SELECT 1 FROM lockflag WITH(TABLOCKX)");
                }
                catch
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Registrar la convención que agrega triggers a la configuración de las Entidades
        /// </summary>
        /// <param name="configurationBuilder"></param>
        protected override void ConfigureConventions(ModelConfigurationBuilder configurationBuilder)
        {
            // Declaring triggers on entity tables makes EF Core save without the OUTPUT clause,
            // which SQL Server rejects on tables that have triggers.
            configurationBuilder.Conventions.Add(_ => new BlankTriggerAddingConvention());
        }

        #region - Metodos de Permisos de Usuario para ejecutar la Acciones -

        private bool CurrentUserIsMemberInternal(string RoleOGroup, bool throwExceptionIfNotIsMember = false)
        {
            int? isMember = null;
            // IS_MEMBER returns 1 for a member, 0 for a non-member, and NULL when the name is not
            // a valid role or group. Only 1 grants access, so a misspelled role is treated as "not
            // a member".
            var resQry = this.ExecuteDbCommandScalar<object>("SELECT IS_MEMBER(@p0) as TieneRole ", RoleOGroup);
            isMember = resQry is null ? null : (int?)resQry;
            if (isMember.HasValue && isMember.Value == 1)
                return true;
            if (throwExceptionIfNotIsMember)
                throw new ApplicationException("El usuario actual no tiene permisos suficientes para realizar esta operación");
            return false;
        }

        private async Task<bool> CurrentUserIsMemberInternalAsync(string RoleOGroup, bool throwExceptionIfNotIsMember = false)
        {
            int? isMember = null;
            var resQry = await this.ExecuteDbCommandScalarAsync<object>("SELECT IS_MEMBER(@p0) as TieneRole ", RoleOGroup);
            isMember = resQry is null ? null : (int?)resQry;
            if (isMember.HasValue && isMember.Value == 1)
                return true;
            if (throwExceptionIfNotIsMember)
                throw new ApplicationException("El usuario actual no tiene permisos suficientes para realizar esta operación");
            return false;
        }

        /// <summary>
        /// Verificar si el usuario actual, tiene los permisos suficientes para el rol indicado, en caso contratio lanza un error de aplicación indicando que no tiene permisos suficientes. El rol debe ser exactamente igual al configurado en la base de datos
        /// </summary>
        /// <param name="RoleOGroup">Role que debe tener el actual para poder verificar y permitir el paso</param>
        public bool CurrentUserIsMember(string RoleOGroup, bool throwExceptionIfNotIsMember = false)
        {
            return CurrentUserIsMemberInternal(RoleOGroup, throwExceptionIfNotIsMember);
        }

        public bool CurrentUserIsMemberRoleDenied(RolesPermiso rolesPermiso, bool throwExceptionIfNotIsMember = false)
        {
            // The enum member's name is used as the role name, so each RolesPermiso name must
            // match a database role exactly.
            return CurrentUserIsMemberInternal(rolesPermiso.ToString(), throwExceptionIfNotIsMember);
        }

        public async Task<bool> CurrentUserIsMemberAsync(string RoleOGroup, bool throwExceptionIfNotIsMember = false)
        {
            return await CurrentUserIsMemberInternalAsync(RoleOGroup, throwExceptionIfNotIsMember);
        }

        #endregion

        /// <summary>
        /// Este metodo adapta el modelo para que EF no espere que la base de datos genere el id de estas entidades,
        /// sino que lo tome tal como se asigna desde la aplicacion.
        /// </summary>
        public void AdapterModelForAX(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<dircontactbase>().Property(t => t.id).ValueGeneratedNever();
            modelBuilder.Entity<infocontacto>().Property(t => t.id).ValueGeneratedNever();
            modelBuilder.Entity<terdircontactrela>().Property(t => t.id).ValueGeneratedNever();
            modelBuilder.Entity<direccionpostal>().Property(t => t.id).ValueGeneratedNever();
            modelBuilder.Entity<artgrupodimalmacenamientoconfig>().Property(t => t.id).ValueGeneratedNever();
            modelBuilder.Entity<artcolor>().Property(t => t.id).ValueGeneratedNever();
            modelBuilder.Entity<artconfiguracion>().Property(t => t.id).ValueGeneratedNever();
            modelBuilder.Entity<arttamano>().Property(t => t.id).ValueGeneratedNever();
            modelBuilder.Entity<artestilo>().Property(t => t.id).ValueGeneratedNever();
            modelBuilder.Entity<artgrupodimarticulo>().Property(t => t.id).ValueGeneratedNever();
            modelBuilder.Entity<artgrupodimarticuloarticulo>().Property(t => t.id).ValueGeneratedNever();
            modelBuilder.Entity<artgrupodimarticuloconfig>().Property(t => t.id).ValueGeneratedNever();
            modelBuilder.Entity<artgrupodimalmacenamiento>().Property(t => t.id).ValueGeneratedNever();
            modelBuilder.Entity<artgrupodimalmacenamientoarticulo>().Property(t => t.id).ValueGeneratedNever();
            modelBuilder.Entity<artgrupodimalmacenamientoconfig>().Property(t => t.id).ValueGeneratedNever();
            modelBuilder.Entity<artgrupodimseguimiento>().Property(t => t.id).ValueGeneratedNever();
            modelBuilder.Entity<artgrupodimseguimientoarticulo>().Property(t => t.id).ValueGeneratedNever();
            modelBuilder.Entity<artgrupodimseguimientoconfig>().Property(t => t.id).ValueGeneratedNever();
            modelBuilder.Entity<artdimvariantearticulo>().Property(t => t.id).ValueGeneratedNever();
            modelBuilder.Entity<articulobase>().Property(t => t.id).ValueGeneratedNever();
            modelBuilder.Entity<articulorelacion>().Property(t => t.id).ValueGeneratedNever();
            modelBuilder.Entity<articulotiporelacion>().Property(t => t.id).ValueGeneratedNever();
            modelBuilder.Entity<inventdim>().Property(t => t.id).ValueGeneratedNever();
            modelBuilder.Entity<inventdimcombinacion>().Property(t => t.id).ValueGeneratedNever();
            modelBuilder.Entity<categoriagasto>().Property(t => t.id).ValueGeneratedNever();
            modelBuilder.Entity<gsrelacionobjetoservicio>().Property(t => t.id).ValueGeneratedNever();
            
        }

        public void DetachDocumento(documento documentoToDetach, bool includeItarts = false, bool includeItfpagos = false, bool includeItcontabs = false, 
            bool includeFlujodocs = false, bool includeItemsCambios = false, bool includeItEstadoFes = false)
        {
            if (documentoToDetach != null)
            {
                // Detaching the document does not detach its children, so each flag decides which
                // collections leave the tracker. ToList throws if a requested collection is null.
                if (includeItarts) DetachItarts(documentoToDetach.itarts);
                if (includeItfpagos) DetachItFpagos(documentoToDetach.itfpagos);
                if (includeItcontabs) DetachItContabs(documentoToDetach.itcontabs);
                if (includeFlujodocs) DetachFlujodocs(documentoToDetach.flujodocs);
                if (includeItemsCambios) DetachItemsCambios(documentoToDetach.itemscambios);
                if (includeItEstadoFes) DetachItEstadoFes(documentoToDetach.itestadofes);

                this.Entry(documentoToDetach).State = EntityState.Detached;
            }
        }

        /// <summary>
        /// An id of 0 is ignored and nothing is detached.
        /// </summary>
        public void DetachDocumento(int documentoToDetachID, bool includeItarts = false, bool includeItfpagos = false, bool includeItcontabs = false,
            bool includeFlujodocs = false, bool includeItemsCambios = false, bool includeItEstadoFes = false)
        {
            if (documentoToDetachID != 0)
            {
                // Only Modified and Unchanged entries are scanned. Added or Deleted entries with
                // this id stay tracked.
                List<EntityEntry> tmpList = this.ChangeTracker.Entries().Where(t => t.State == EntityState.Modified || t.State == EntityState.Unchanged).
                    Where(t => t.Entity is documento || t.Entity is itart || t.Entity is itfpago || t.Entity is itcontab || t.Entity is flujodoc || t.Entity is itemscambio || t.Entity is itestadofe).ToList();

                documento docDetach = null;
                List<itart> itartsDetach = new List<itart>();
                List<itfpago> itfpagosDetach = new List<itfpago>();
                List<itcontab> itcontabssDetach = new List<itcontab>();
                List<flujodoc> flujodocssDetach = new List<flujodoc>();
                List<itemscambio> itemsCambiosDetach = new List<itemscambio>();
                List<itestadofe> itestadofesDetach = new List<itestadofe>();

                foreach (EntityEntry tmp in tmpList)
                {
                    if (tmp.Entity is documento && ((documento)tmp.Entity).id == documentoToDetachID)
                    {
                        docDetach = (documento)tmp.Entity;
                    }
                    if (tmp.Entity is itart)
                    {
                        itart tmp2 = (itart)tmp.Entity;
                        // Children are matched by documentID even when the document itself is not
                        // tracked.
                        if (tmp2.documentID == documentoToDetachID)
                        {
                            itartsDetach.Add(tmp2);
                        }
                    }
                    if (tmp.Entity is itfpago)
                    {
                        itfpago tmp2 = (itfpago)tmp.Entity;
                        if (tmp2.documentID == documentoToDetachID)
                        {
                            itfpagosDetach.Add(tmp2);
                        }
                    }
                    if (tmp.Entity is itcontab)
                    {
                        itcontab tmp2 = (itcontab)tmp.Entity;
                        if (tmp2.documentID == documentoToDetachID)
                        {
                            itcontabssDetach.Add(tmp2);
                        }
                    }
                    if (tmp.Entity is flujodoc)
                    {
                        flujodoc tmp2 = (flujodoc)tmp.Entity;
                        if (tmp2.documentID == documentoToDetachID)
                        {
                            flujodocssDetach.Add(tmp2);
                        }
                    }
                    if (tmp.Entity is itemscambio)
                    {
                        itemscambio tmp2 = (itemscambio)tmp.Entity;
                        if (tmp2.documentID == documentoToDetachID)
                        {
                            itemsCambiosDetach.Add(tmp2);
                        }
                    }
                    if (tmp.Entity is itestadofe)
                    {
                        itestadofe tmp2 = (itestadofe)tmp.Entity;
                        if (tmp2.documentID == documentoToDetachID)
                        {
                            itestadofesDetach.Add(tmp2);
                        }
                    }
                }
                if (includeItarts) DetachItarts(itartsDetach);
                if (includeItfpagos) DetachItFpagos(itfpagosDetach);
                if (includeItcontabs) DetachItContabs(itcontabssDetach);
                if (includeFlujodocs) DetachFlujodocs(flujodocssDetach);
                if (includeItemsCambios) DetachItemsCambios(itemsCambiosDetach);
                if (includeItEstadoFes) DetachItEstadoFes(itestadofesDetach);

                if (docDetach != null)
                {
                    this.Entry(docDetach).State = EntityState.Detached;
                }
            }
        }

        public void DetachItarts(IEnumerable<itart> itarts)
        {
            // The sequence is copied first so that changes to the tracked collections while
            // detaching cannot break the loop. The state check skips entities that are not
            // tracked.
            foreach (var itart in itarts.ToList())
            {
                if (this.Entry(itart).State != EntityState.Detached)
                    this.Entry(itart).State = EntityState.Detached;
            }
        }

        public void DetachItFpagos(IEnumerable<itfpago> itfpagos)
        {
            foreach (var itfpago in itfpagos.ToList())
            {
                if (this.Entry(itfpago).State != EntityState.Detached)
                    this.Entry(itfpago).State = EntityState.Detached;
            }
        }

    }
}
