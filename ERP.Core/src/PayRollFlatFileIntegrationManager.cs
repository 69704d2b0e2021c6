/*
 * Wraps an EF context in a unit of work and exposes one async query for payroll payment-order
 * rows. All filtering is delegated to docsnominaManager.GetOrdenPago, which runs on that same unit
 * of work. The constructor must run first, because it creates the Uow and both validation lists.
 * Messages can also be pushed to subscribers through the MessageReport event.
 */
using Fennetix.Common.DataIO.Excel;
using ERP.Core.Exceptions;
using ERP.DAL.Core;
using ERP.DAL.Repositories;
using ERP.Entities;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ERP.Core
{
    public class PayRollFlatFileIntegrationManager
    {
        #region Events

        /// <summary>
        /// Delegado y evento para informe de propósito general a la IU
        /// </summary>
        public event EventHandler<string> MessageReport;

        #endregion

        #region Variables

        /// <summary>
        /// Contexto entity framework
        /// </summary>
        ERPContext OC;

        /// <summary>
        /// UoW en curso se usa para las validaciones de las fechas de documento
        /// </summary>
        UnitOfWorkEF Uow;

        int ConteoNuevos;

        #endregion

        #region Properties


        /// <summary>
        /// Both lists start empty in the constructor and are only appended to. Nothing here clears
        /// them, so one instance keeps collecting entries across calls.
        /// </summary>
        public List<ValidationException> ErrorValidations { get; set; }
        public List<ValidationException> MessageValidations { get; set; }

        #endregion
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public PayRollFlatFileIntegrationManager(ERPContext OC)
        {
            //Guardar el contexto
            this.OC = OC;

            //Crear referencia al unit of work
            this.Uow = UnitOfWorkEFFactory.Create(OC);

            //Lista de validaciones de error
            this.ErrorValidations = new List<ValidationException>();

            //Lista de validaciones de mensajes de información
            this.MessageValidations = new List<ValidationException>();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Evento para mensajes de información de validación
        /// </summary>
        /// <param name="message"></param>
        void OnMessageReport(string message)
        {
            // Raises MessageReport only when at least one handler is subscribed, and passes this
            // manager as the sender.
            if (MessageReport != null)
            {
                MessageReport(this, message);
            }
        }

        private void OnMessageInformationValidation(string message)
        {
            // The message is wrapped in a ValidationException with a null second argument and is
            // collected rather than thrown. Callers read the messages from the list afterwards.
            ValidationException item = new ValidationException(message, null);
            MessageValidations.Add(item);
        }

        private void OnMessageErrorValidation(string message)
        {
            // Errors are kept apart from information messages, so callers can check
            // ErrorValidations on its own to decide whether to proceed.
            ValidationException item = new ValidationException(message, null);
            ErrorValidations.Add(item);
        }

        /// <summary>
        /// Every filter is passed through unchanged, including the nullable period dates and
        /// docsnominaID, which defaults to null. The query runs on this manager's Uow, so repeated
        /// calls on one instance share that unit of work.
        /// </summary>
        public async Task<List<FlatFileOrderPaymentBBVAExcel>> GetOrderPayment(DateTime? Perini, DateTime? Perfin, string pAño, string pMes, string pDia, string pConcepto, string pConcepto2, string pConcepto3, string pConcepto4, string pBanco, string CentrosTrabajo, List<int?> docsnominaID = null)
        {
            var data = await docsnominaManager.GetOrdenPago(Uow, Perini, Perfin, pAño, pMes, pDia, pConcepto, pConcepto2, pConcepto3, pConcepto4, pBanco, CentrosTrabajo, docsnominaID);
            return data;
        }
        #endregion
    }
}
