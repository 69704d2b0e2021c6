namespace ERP.Database
{
    using System;
    using System.Data.Entity;
    using System.Data.Entity.Core.Objects;
    using System.Data.Entity.Infrastructure;

    public partial class ErpDatabaseContainer
    {
        /// <summary>
        /// Opens the context on a connection string chosen at run time (an entity connection
        /// string carrying the model metadata, or "name=..." of one in the config file).
        /// </summary>
        public ErpDatabaseContainer(string connectionString)
            : base(connectionString)
        {
        }

        /// <summary>
        /// Function import of the GetSettings stored procedure: every setting, with the user's own
        /// value where userId names one.
        /// </summary>
        public virtual ObjectResult<GetSettingsResult> GetSettings(Nullable<int> userId)
        {
            var userIdParameter = userId.HasValue ?
                new ObjectParameter("userId", userId) :
                new ObjectParameter("userId", typeof(int));

            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<GetSettingsResult>("GetSettings", userIdParameter);
        }
    }
}
