/*
 * Wraps one LinkedProduction record with data access, table metadata and validation. Reads open
 * and dispose their own database context and return detached entities, with optional include
 * paths. Save and the instance Delete work in a context the caller supplies, while Delete by id
 * can create its own. Table and BomItem are looked up lazily and cached in fields, so repeated
 * reads reuse the first result. Validate installs LinkedProductionValidator once and then defers
 * to the base model.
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

using ERP.Database.Views;



#endregion Usings



namespace ERP.Core.Models

{

    public class LinkedProductionModel : BaseModel<LinkedProduction, IGenericTable<ITableField>>

    {

		

		#region Fields

		

		/// <summary>
		/// Metadata row for this entity type, filled on the first Table read and reused afterwards.
		/// </summary>
		private IGenericTable<ITableField> _table;

					

		/// <summary>
		/// Cached BOM row for Entity.LinkedBomId; a null lookup result is not cached, so the next
		/// read queries again.
		/// </summary>
		private BomItem _bomItem;
		
		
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

						

					    // First throws when no Tables row has EntityName "LinkedProduction"; the
					    // context is disposed afterwards, so the cached row stays detached.
					    _table = dbContext.Tables.Where(x => x.EntityName == "LinkedProduction").First();

					}

				}

				

				return _table;

			}

		}
		
		
		public TableModel TableModel
		{
            get
			{
				// A new TableModel is built on every read; the as-cast gives null if Table is not
				// a Table instance.
				return new TableModel(Table as Table);
			}
		}
		
		public BomItem BomItem
        {
            get
            {
                if (_bomItem == null)
                {
                    using (ViewsDbContext dbContext = new ViewsDbContext(DatabaseContextManager.ConnectionStringsManager.SelectedViewsConnectionString))
                    {
                        // Queries the views database through its own connection string, matching
                        // on the entity's LinkedBomId; FirstOrDefault yields null when no row
                        // matches.
                        _bomItem = dbContext.BomsEditableList.Where(x => x.Id == Entity.LinkedBomId).FirstOrDefault();
                    }
                }

                return _bomItem;
            }
        }	
		
		#endregion Properties

		

		#region Constructor

		

        public LinkedProductionModel() : base()

		{

		// Empty

		}

		

        public LinkedProductionModel(int LinkedProductionId, ErpDatabaseContainer dbContext) : base(LinkedProductionId, dbContext) { }

		

        /// <summary>
        /// A null argument is replaced by a new LinkedProduction, so this constructor never leaves
        /// Entity null.
        /// </summary>
        public LinkedProductionModel(LinkedProduction entity = null) : base((entity ?? new LinkedProduction())) { }

		

		#endregion Constructor

		

		

		#region Methods

		

		public override LinkedProduction GetEntity(int id, IEnumerable<string> defaultIncludes = null)

		{

		    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))

			{	

			    IQueryable<LinkedProduction> baseQuery = dbContext.LinkedProductions;

				// Each include path widens the query in the order given; a null list loads no
				// related data.
				if (defaultIncludes != null)

				{

					foreach (var include in defaultIncludes)

					{

						baseQuery = baseQuery.Include(include);

					}

				}

        		// AsNoTracking means the result is detached, so Save attaches it for update.
        		return baseQuery.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();

			}

		}

			

		public override IEnumerable<LinkedProduction> GetEntities(Expression<Func<LinkedProduction, bool>> predicate, IEnumerable<string> defaultIncludes = null)

		{

		    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))

			{	

			    IQueryable<LinkedProduction> baseQuery = dbContext.LinkedProductions;

				if (defaultIncludes != null)

				{

					foreach (var include in defaultIncludes)

					{

						baseQuery = baseQuery.Include(include);

					}

				}

        		// ToList runs the query while the context is still open; a deferred query would
        		// fail once the using block disposes it.
        		return baseQuery.Where(predicate).AsNoTracking().ToList().AsEnumerable<LinkedProduction>();

			}

		}

		

		public override LinkedProduction Save(ErpDatabaseContainer dbContext)

		{

			// A detached entity without a key is inserted; one with a key is attached and updated.
			if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)

			{

			    // Id 0 marks a record that has not been stored yet.
			    if (Entity.Id == 0)
			    {
			        dbContext.LinkedProductions.Add(Entity);
			    }
			    else
			    {
			        dbContext.Entry(Entity).State = System.Data.Entity.EntityState.Modified;
			    }

			}

			

			// SaveChanges counts every row written by this context, so other pending changes in a
			// caller's context push the count past 1.
			var rowsAffected = dbContext.SaveChanges();

				

			// Only exactly one written row counts as success; 0 or 2 rows both return null.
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

			// Deletes by the current Entity's Id, reusing the caller's context.
			return Delete(Entity.Id, dbContext);

		}

			

		public override bool Delete(int id, ErpDatabaseContainer dbContext = null)

		{

		    bool autoIdbContext = false;

			// Without a caller context a private one is created and disposed after saving.
			if (dbContext == null)

			{

				dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);

				autoIdbContext = true;

			}

			

			// First throws when no row has this id, rather than returning false.
			var entity = dbContext.LinkedProductions.Where(x => x.Id == id).First<LinkedProduction>();

			dbContext.LinkedProductions.Remove(entity);

			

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

			// The validator is created only once and kept for later calls.
			if(Validator == null)

			{

				Validator = new LinkedProductionValidator();

			}

			

			return base.Validate();

		}

		#endregion Methods

	}

}
