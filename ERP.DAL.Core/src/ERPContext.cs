/*
 * Declares part of the partial ERPContext, an Entity Framework Core DbContext that also implements
 * IERPContext, and adds only its private fields.
 */
using ERP.Constants;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using System.Dynamic;
using System.Linq.Expressions;
using ERP.Entities;
using Fennetix.Common.Core.Extensions;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Query;
using ERP.Entities.Mobile;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore.ChangeTracking.Internal;
using Microsoft.EntityFrameworkCore.Storage;


namespace ERP.DAL.Core
{
    public partial class ERPContext : DbContext, IERPContext, IDisposable
    {
        #region Fields

        /// <summary>
        /// Has no initializer, so it is null until something assigns it.
        /// </summary>
        private ConfigAppDataAccess _AppDataAccessInfo;
        /// <summary>
        /// Holds change-tracker EntityEntry objects; it has no initializer, so it is null until
        /// assigned.
        /// </summary>
        private List<EntityEntry> DbEntityEntriesConcurrencyToResolve;

        #endregion
    }
}
