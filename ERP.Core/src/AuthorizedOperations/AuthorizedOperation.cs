using Fennetix.Common.Serialization;
using ERP.Entities;
using ERP.Constants;
using ERP.Core.AuthorizedOperations;
using ERP.DAL.Repositories;
using Microsoft.EntityFrameworkCore.Storage;
using System;
using System.Threading.Tasks;

namespace ERP.Core.AuthorizedOperations
{
    /// <summary>
    /// Clase usada para poder realizar algunas operaciones que requieren de una autorizacion especial
    /// </summary>
    public abstract class AuthorizedOperation
    {
        protected UnitOfWorkEF UOW;

        /// <summary>
        /// Representa la solicitud de autorizacion
        /// </summary>
        protected solicitudaprobacionoperacion solicitud;

        /// <summary>
        /// Representa los datos almacenados de la operacion
        /// </summary>
        protected AuthorizedOperationData baseData;

        public abstract AuthorizedOperationData CreateData();
        /// <summary>
        /// Ejecuta la operacion correspondiente basandose en la informacion de la propiedad 'Request'
        /// </summary>
        public abstract Task<bool> Execute();

        /// <summary>
        /// Estado actual de la solicitud de autorizacion
        /// </summary>
        public RequestApprovalOperationStatus State { get { return (RequestApprovalOperationStatus)solicitud.estado; } set { solicitud.estado = (short)value; } }

        /// <summary>
        /// Constructor que facinlita al llamanda a la clase hija para que reconozca el tipo de operacion autorizada que se solicita
        /// </summary>
        /// <param name="data">En caso de ser nulo este parametro, se intenta parsear la propiedad 'Operacion' en el objeto 'Request'</param>
        public AuthorizedOperation(UnitOfWorkEF uow, solicitudaprobacionoperacion solicitud, AuthorizedOperationData data = null)
        {
            UOW = uow;
            this.solicitud = solicitud;

            // When data is null the payload is rebuilt from the stored JSON in
            // solicitud.operacion, so a request loaded from the database carries its own operation
            // data.
            baseData = data ?? AuthorizedOperationData.CreateData(solicitud.operacion);

            // Attach only if the repository does not already track this entity, so a request
            // fetched through the same unit of work is not tracked twice.
            if (!UOW.solicitudaprobacionoperacionRepo.ContainsEntity(solicitud))
            {
                UOW.solicitudaprobacionoperacionRepo.Attach(solicitud);
            }
        }

        /// <summary>
        /// Constructor que facinlita al llamanda a la clase hija para que reconozca el tipo de operacion autorizada que se solicita
        /// </summary>
        /// <param name="data">En caso de ser nulo este parametro, se intenta parsear la propiedad 'Operacion' en el objeto 'Request'</param>
        public AuthorizedOperation(UnitOfWorkEF UoW, string usuariosolicita, AuthorizedOperationData data = null)
        {
            UOW = UoW;
            solicitud = new solicitudaprobacionoperacion();
            solicitud.usuariosolicita = usuariosolicita;
            // A new request with no data gets the empty payload from the subclass CreateData
            // override, which is called here before the subclass constructor body has run.
            baseData = data ?? CreateData();
            // The new request is only queued for insert here; nothing reaches the database until
            // SaveRequest or another Save on this unit of work.
            UOW.solicitudaprobacionoperacionRepo.Add(solicitud);
        }

        /// <summary>
        /// Metodo que evalúa si la operación autorizada es válida para ser ejecutada
        /// </summary>
        public virtual bool CanExecute()
        {
            return solicitud.estado == (short) RequestApprovalOperationStatus.Approved;
        }

        /// <summary>
        /// Metodo usado para guardar la solicitud de autorizacion de una operacion
        /// </summary>
        public int SaveRequest()
        {
            // The payload is serialized into operacion just before saving, so changes made to the
            // data object after construction are included.
            solicitud.operacion = JsonSerialization.Serialize(baseData);

            UOW.Save();
            // The id is read after Save so that it holds the value assigned by the database for a
            // new row.
            return solicitud.id;
        }

        /// <summary>
        /// Metodo usado para ejecutar y confirmar una solicitud de autorizacion
        /// </summary>
        public async Task ExecuteAndConfirm()
        {
            // Execute, the status change and the save run inside one transaction, so the
            // operation's changes and the Confirmed status are committed together.
            using (IDbContextTransaction tran = UOW.BeginTransaction())
            {
                // The request must be approved and Execute must succeed before it is marked
                // Confirmed; otherwise the transaction is not committed.
                if (!CanExecute() || !await Execute())
                {
                    throw new InvalidOperationException("La operacion autorizada no pudo ejecutarse.");
                }
                solicitud.estado = (short)ERP.Constants.RequestApprovalOperationStatus.ApprovedAndExecuted;
                solicitud.usuarioautoriza = UOW.DC.CurrentUser;
                await UOW.SaveAsync();

                // If anything above throws, Commit is never reached and disposing the transaction
                // undoes the work.
                tran.Commit();
            }
        }

        /// <summary>
        /// Metodo que se encarga de crear un objeto del tipo AuthorizedOperation a partir de un objeto de la clase solicitudaprobacionoperacion
        /// </summary>
        public static AuthorizedOperation CreateOperation(UnitOfWorkEF uow, solicitudaprobacionoperacion solicitud)
        {
            // The stored JSON decides which concrete data type is built, and that type then picks
            // the matching operation class.
            AuthorizedOperationData data = AuthorizedOperationData.CreateData(solicitud.operacion);
            return data.CreateOperation(uow, solicitud);
        }
    }
}
