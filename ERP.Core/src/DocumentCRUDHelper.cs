/*
 * Builds payment records tied to a document. The helper keeps an ERPContext and a unit of work
 * created from it.
 */
using ERP.DAL.Core;
using ERP.DAL.Repositories;
using ERP.Entities;
using ERP.Entities.Integration;
using ERP.Core.Helpers;

using Microsoft.EntityFrameworkCore;
using System.Linq.Expressions;
using ERP.Constants;
using Fennetix.Common.Data.Core;
using System.Text.Json;
using System.Text.Json.Serialization;
using Fennetix.Common.Core;
using System.ComponentModel.DataAnnotations;

namespace ERP.Core
{
    public class DocumentCRUDHelper
    {
        ERPContext OC;
        UnitOfWorkEF UoW;
        public DocumentCRUDHelper(ERPContext OC)
        {
            this.OC = OC;
            UoW = UnitOfWorkEFFactory.Create(OC);
        }

        /// <summary>
        /// Returns a new itfpago whose only set property is documento; it is not added to any
        /// repository here.
        /// </summary>
        public itfpago CreateItfpago(ERP.Entities.documento documento)
        {
            return new itfpago {
                documento = documento
            };
        }
    }
}
