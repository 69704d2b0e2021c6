using ERP.Database;
using ERP.Domain;
using ERP.Domain.Interfaces;
using System;


namespace ERP.Core.DynaReports
{
    /// <summary>
    /// Base class for all reports.
    /// Each specific report will be contained in subclass.
    /// </summary>
    public class BaseCrystalModel<EntityClass> : IDisposable, ICrystalModel
        where EntityClass : BaseEntity
    {
        #region Private properties
        private bool _disposedValue;
        #endregion Private properties

        #region Public properties
        /// <summary>
        /// Database context.
        /// </summary>
        public ErpDatabaseContainer DbContext { get; set; }

        /// <summary>
        /// Entity on which the report will be built.
        /// </summary>
        public EntityClass Entity { get; set; }
        #endregion Public properties

        #region Construction and disposal
        /// <summary>
        /// Opens a new context on the currently selected connection string; the model owns it and
        /// releases it through CleanUp.
        /// </summary>
        public BaseCrystalModel(EntityClass entity)
        {
            DbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
            this.Entity = entity;
        }

        /// <summary>
        /// Standard dispose pattern: managed cleanup only when called from Dispose, and never more
        /// than once.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                {
                    CleanUp();
                }

                _disposedValue = true;
            }
        }

        public void Dispose() { Dispose(true); GC.SuppressFinalize(this); }

        /// <summary>
        /// Overrides that release more resources should call the base so the context is still
        /// disposed.
        /// </summary>
        public virtual void CleanUp()
        {
            DbContext?.Dispose();
        }

        #endregion Construction and disposal
    }
}
