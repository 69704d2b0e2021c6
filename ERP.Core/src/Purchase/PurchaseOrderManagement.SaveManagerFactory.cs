/*
 * Declares the delegate type PurchaseOrderManagement uses to obtain an IDocSaveManager for a given
 * unit of work and documento.
 */
using Fennetix.Common.Data.Core;
using Fennetix.Common.Serialization;
using ERP.DAL.Repositories;
using ERP.Entities;
using ERP.Entities.Results.Article;
using ERP.Entities.Results.Purchase;
using Microsoft.EntityFrameworkCore;

namespace ERP.Core.Purchase
{    
    public partial class PurchaseOrderManagement
    {
        public delegate IDocSaveManager CreateDocSaveManager(UnitOfWorkEF uowEF, documento doc); 
    }
}
