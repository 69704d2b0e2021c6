/*
 * Wraps one QuoteStatus record with data access, table metadata, a default-status lookup and
 * validation. Reads open and dispose their own context and return detached entities with optional
 * include paths. Save and the instance Delete use the caller's context, and Delete by id creates
 * one when none is passed. GetDefaultStatus finds the single live status flagged as default, which
 * QuoteStatusValidator keeps unique. Validate installs that validator on first use.
 */
#region Usings



using ERP.Database;

using System;

using System.Linq;

using System.Collections.Generic;

using System.Linq.Expressions;

using System.Data.Entity;

using ERP.Domain;

using FluentValidation;

using ERP.Core.Properties;

using System.Data.Entity.Infrastructure;



#endregion Usings



namespace ERP.Core.Models

{

    public class QuoteStatusModel : BaseModel<QuoteStatus, IGenericTable<ITableField>>

    {

		

		#region Fields

		

		/// <summary>
		/// Metadata row for QuoteStatus, cached after the first Table read.
		/// </summary>
		private IGenericTable<ITableField> _table;

					

		

		#endregion Fields

		

		

		#region Properties

		

		public override IGenericTable<ITableField> Table 

		{

            get 
            {
				

                if (_table == null)

				{

                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))

					{		

						// Disable LazyLoading

						dbContext.Configuration.LazyLoadingEnabled = false;

						

					    // First throws when no Tables row has EntityName "QuoteStatus".
					    _table = dbContext.Tables.Where(x => x.EntityName == "QuoteStatus").First();

					}

				}

				

				return _table;

			}

		}
		
		
		public TableModel TableModel
		{
            get
			{
				// Builds a new TableModel on each read; the as-cast gives null for a non-Table
				// value.
				return new TableModel(Table as Table);
			}
		}
		
		/// <summary>
		/// Fixed color string returned as is, not read from the database.
		/// </summary>
		public static string DefaultColor { get { return "#FF3373F2"; } }
		
		#endregion Properties

		

		#region Constructor

		

        public QuoteStatusModel() : base()

		{

		// Empty

		}

		

        public QuoteStatusModel(int QuoteStatusId, ErpDatabaseContainer dbContext) : base(QuoteStatusId, dbContext) { }

		

		/// <summary>
		/// Passes the include list to the base loader as well.
		/// </summary>
		public QuoteStatusModel(int QuoteStatusId, ErpDatabaseContainer dbContext, List<string> defaultIncludes) : base(QuoteStatusId, dbContext, defaultIncludes) { }

		

        /// <summary>
        /// A null argument becomes a new QuoteStatus, so Entity is set.
        /// </summary>
        public QuoteStatusModel(QuoteStatus entity = null) : base((entity ?? new QuoteStatus())) { }

		

		#endregion Constructor

		

		

		#region Methods
		
		/// <summary>
		/// Opens and disposes its own context; the returned status stays usable only for
		/// already-loaded values.
		/// </summary>
		public static QuoteStatus GetDefaultStatus()
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                return GetDefaultStatus(dbContext);
            }
        }
        public static QuoteStatus GetDefaultStatus(ErpDatabaseContainer dbContext)
        {
            // Deleted statuses are skipped; returns null when no live default exists.
            return dbContext.QuoteStatuses.FirstOrDefault(x => !x.IsDeleted && x.IsDefault);
        }
		
		public override QuoteStatus GetEntity(int id, IEnumerable<string> defaultIncludes = null)

		{

		    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))

			{	

			    IQueryable<QuoteStatus> baseQuery = dbContext.QuoteStatuses;

				if (defaultIncludes != null)

				{

					foreach (var include in defaultIncludes)

					{

						baseQuery = baseQuery.Include(include);

					}

				}

        		// Detached lookup by Id; null when missing.
        		return baseQuery.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();

			}

		}

			

		public override IEnumerable<QuoteStatus> GetEntities(Expression<Func<QuoteStatus, bool>> predicate, IEnumerable<string> defaultIncludes = null)

		{

		    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))

			{	

			    IQueryable<QuoteStatus> baseQuery = dbContext.QuoteStatuses;

				if (defaultIncludes != null)

				{

					foreach (var include in defaultIncludes)

					{

						baseQuery = baseQuery.Include(include);

					}

				}

        		// ToList runs the query before the context closes.
        		return baseQuery.Where(predicate).AsNoTracking().ToList().AsEnumerable<QuoteStatus>();

			}

		}

		

		public override QuoteStatus Save(ErpDatabaseContainer dbContext)

		{

			// Any detached entity is inserted as a new row, whatever its Id.
			if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)

			{

			    dbContext.QuoteStatuses.Add(Entity);

			}

			

			var rowsAffected = dbContext.SaveChanges();

				

			// Other pending changes in the caller's context raise the count and make this return
			// null.
			if (rowsAffected == 1) 

			{

				return Entity;

			} 

			else 

			{

				return null;

			}

		}

		

		public override bool Delete(ErpDatabaseContainer dbContext)

		{

			return Delete(Entity.Id, dbContext);

		}

			

		/// <summary>
		/// A private context is created and disposed only when the caller passes none.
		/// </summary>
		public override bool Delete(int id, ErpDatabaseContainer dbContext = null)

		{

		    bool autoIdbContext = false;

			if (dbContext == null)

			{

				dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);

				autoIdbContext = true;

			}

			

			// First throws when no row has this id.
			var entity = dbContext.QuoteStatuses.Where(x => x.Id == id).First<QuoteStatus>();

			dbContext.QuoteStatuses.Remove(entity);

			

			var rowsAffected = dbContext.SaveChanges();

			

			if (autoIdbContext)

			{

				dbContext.Dispose();

			}

			

			if (rowsAffected == 1) 

			{

				return true;

			} 

			else 

			{

				return false;

			}

		}
					
		public override bool Validate()

		{

			// The validator is created once and reused by later calls.
			if(Validator == null)

			{

				Validator = new QuoteStatusValidator();

			}

			

			return base.Validate();

		}

		#endregion Methods

	}

}
