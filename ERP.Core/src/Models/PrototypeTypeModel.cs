/*
 * Wraps one PrototypeType record with data access, table metadata and validation. Reads open and
 * dispose their own context, apply optional include paths and return detached results. Save and
 * the instance Delete use the caller's context, and Delete by id creates and disposes one when
 * none is passed. The Table row is looked up once and cached. Validate installs
 * PrototypeTypeValidator on first use.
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



#endregion Usings



namespace ERP.Core.Models

{

    public class PrototypeTypeModel : BaseModel<PrototypeType, IGenericTable<ITableField>>

    {

		

		#region Fields

		

		/// <summary>
		/// Metadata row for PrototypeType, filled on the first Table read.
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

						

					    // First throws when no Tables row has EntityName "PrototypeType".
					    _table = dbContext.Tables.Where(x => x.EntityName == "PrototypeType").First();

					}

				}

				

				return _table;

			}

		}
		
		
		#endregion Properties

		

		#region Constructor

		

        public PrototypeTypeModel() : base()

		{

		// Empty

		}

		

        public PrototypeTypeModel(int PrototypeTypeId, ErpDatabaseContainer dbContext) : base(PrototypeTypeId, dbContext) { }

		

        /// <summary>
        /// A null argument becomes a new PrototypeType, so Entity is set.
        /// </summary>
        public PrototypeTypeModel(PrototypeType entity = null) : base((entity ?? new PrototypeType())) { }

		

		#endregion Constructor

		

		

		#region Methods

		

		public override PrototypeType GetEntity(int id, IEnumerable<string> defaultIncludes = null)

		{

		    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))

			{	

			    IQueryable<PrototypeType> baseQuery = dbContext.PrototypeTypes;

				if (defaultIncludes != null)

				{

					foreach (var include in defaultIncludes)

					{

						baseQuery = baseQuery.Include(include);

					}

				}

        		// AsNoTracking returns the row detached from the disposed context.
        		return baseQuery.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();

			}

		}

			

		public override IEnumerable<PrototypeType> GetEntities(Expression<Func<PrototypeType, bool>> predicate, IEnumerable<string> defaultIncludes = null)

		{

		    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))

			{	

			    IQueryable<PrototypeType> baseQuery = dbContext.PrototypeTypes;

				if (defaultIncludes != null)

				{

					foreach (var include in defaultIncludes)

					{

						baseQuery = baseQuery.Include(include);

					}

				}

        		// ToList materializes results before the context is disposed.
        		return baseQuery.Where(predicate).AsNoTracking().ToList().AsEnumerable<PrototypeType>();

			}

		}

		

		public override PrototypeType Save(ErpDatabaseContainer dbContext)

		{

			// Any detached entity is added as a new row, whatever its Id.
			if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)

			{

			    dbContext.PrototypeTypes.Add(Entity);

			}

			

			// The count includes every pending change in the caller's context, so success needs
			// exactly one written row.
			var rowsAffected = dbContext.SaveChanges();

				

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

			// Deletes by the current Entity's Id within the caller's context.
			return Delete(Entity.Id, dbContext);

		}

			

		public override bool Delete(int id, ErpDatabaseContainer dbContext = null)

		{

		    bool autoIdbContext = false;

			// A context is created here only when none is given, and then disposed.
			if (dbContext == null)

			{

				dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);

				autoIdbContext = true;

			}

			

			// First throws when no row has this id.
			var entity = dbContext.PrototypeTypes.Where(x => x.Id == id).First<PrototypeType>();

			dbContext.PrototypeTypes.Remove(entity);

			

			var rowsAffected = dbContext.SaveChanges();

			

			if (autoIdbContext)

			{

				dbContext.Dispose();

			}

			

			// Returns true only for exactly one affected row.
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

			// Creates the validator once; later calls reuse it.
			if(Validator == null)

			{

				Validator = new PrototypeTypeValidator();

			}

			

			return base.Validate();

		}

		#endregion Methods

	}

}
