/*
 * Wraps one IterType entity. Single and list reads open a fresh context per call, chain the
 * requested include paths and return untracked entities. A tables list view model is created and
 * built once on first access, with no filter or change handler attached.
 */
using ERP.Core.ViewModels;
using ERP.Database;
using ERP.Domain;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.Models
{
    public class IterTypeModel : BaseModel<IterType, IGenericTable<ITableField>> {


		private TablesEditableListViewModel _tablesEditableListViewModel;

		/// <summary>
		/// A new TableModel is built on each read, wrapping Table cast to Database.Table, or null
		/// when the cast fails.
		/// </summary>
		public TableModel TableModel => new TableModel(this.Table as Database.Table);


        public TablesEditableListViewModel TablesEditableListViewModel
        {
            get
            {
                if(_tablesEditableListViewModel == null)
                {
					_tablesEditableListViewModel = new TablesEditableListViewModel(false);
                    _tablesEditableListViewModel.BuildList(_tablesEditableListViewModel.ModelBuilder);
                }
                return _tablesEditableListViewModel;
            }
        }

        public IterTypeModel() : base()
		{
		}
        /// <summary>
        /// A null argument becomes a new IterType before it reaches the base constructor.
        /// </summary>
        public IterTypeModel(IterType entity = null) : base(entity ?? new IterType())
		{
		}

		/// <summary>
		/// Returns null when no IterType has the id; the entity comes back detached because of
		/// AsNoTracking.
		/// </summary>
		public override IterType GetEntity(int id, IEnumerable<string> defaultIncludes = null)
		{
			using (ErpDatabaseContainer databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
			{
				IQueryable<IterType> query = databaseContext.IterTypes;
				if (defaultIncludes != null)
				{
					foreach (var item in defaultIncludes)
					{
						query = query.Include(item);
					}
				}

				return query.Where(x => x.Id == id)
					.AsNoTracking()
					.FirstOrDefault();
			}
		}

		/// <summary>
		/// ToList materialises the rows before the context is disposed at the end of the using
		/// block.
		/// </summary>
		public override IEnumerable<IterType> GetEntities(System.Linq.Expressions.Expression<Func<IterType, bool>> predicate, IEnumerable<string> defaultIncludes = null)
		{
			using (ErpDatabaseContainer databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
			{
				IQueryable<IterType> query = databaseContext.IterTypes;
				if (defaultIncludes != null)
				{
					foreach (var item in defaultIncludes)
					{
						query = query.Include(item);
					}
				}

				return query.Where(predicate)
					.AsNoTracking()
					.ToList();
			}
		}

		public override IterType Duplicate(ErpDatabaseContainer dbContext)
		{
			throw new NotImplementedException();
		}

		public override IterType Duplicate(int id, ErpDatabaseContainer dbContext = null)
		{
			throw new NotImplementedException();
		}

		public override IterType Duplicate(IterType entity, ErpDatabaseContainer dbContext = null)
		{
			throw new NotImplementedException();
		}
	}
}
