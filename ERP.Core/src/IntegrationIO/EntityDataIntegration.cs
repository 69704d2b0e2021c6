/*
 * Abstract base for importing and exporting entity data through spreadsheet streams. It keeps a
 * unit of work, that unit's DC context as OC, and a factory for making further units of work.
 * Messages are collected as ValidationException lists, with errors and information kept apart, and
 * progress text is raised through the MessageReport event.
 */
using AutoMapper;
using DocumentFormat.OpenXml.Spreadsheet;
using ERP.Core.Exceptions;
using ERP.DAL.Core;
using ERP.DAL.Repositories;
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace ERP.Core.IntegrationIO
{
    public abstract class EntityDataIntegration
    {
        public List<ValidationException> ErrorValidations { get; set; } = new List<ValidationException>();
        public List<string> ErrorValidationsStr { get; set; } = new List<string>();

        public List<ValidationException> MessageValidations { get; set; } = new List<ValidationException>();

        protected readonly ERPContext OC;
        protected readonly UnitOfWorkEF UoW;
        protected readonly Func<UnitOfWorkEF> CreateUoWEF;
        /// <summary>
        /// These row counters are public and settable, and nothing in this class assigns them.
        /// </summary>
        public int CountRowsToAdd { get; set; }
        public int CountRowsToUpdate { get; set; }
        public EntityDataIntegration(UnitOfWorkEF UoW, Func<UnitOfWorkEF> createUoWEF)
        {
            this.UoW = UoW;
            this.OC = UoW.DC;
            this.CreateUoWEF = createUoWEF;
        }
        protected void OnMessageInformationValidation(string message)
        {
            // Wraps the message with a null second argument and files it as information, apart
            // from the error list.
            var validation = new ValidationException(message, null);
            MessageValidations.Add(validation);
        }
        public void OnMessageErrorValidation(string message)
        {
            // Error messages go only into ErrorValidations; ErrorValidationsStr is not filled
            // here.
            var validation = new ValidationException(message, null);
            ErrorValidations.Add(validation);
        }

        public event EventHandler<string> MessageReport;
        protected void OnMessageReport(string message)
        {
            // The null-conditional call means reporting does nothing when there are no
            // subscribers.
            MessageReport?.Invoke(this, message);
        }

        public virtual Task Import(Stream excelFileOpened)
        {
            return null;
        }
        public virtual Task Export(Stream excelFileCreate, bool AsTemplate = false)
        {
            return null;
        }
    }
}
