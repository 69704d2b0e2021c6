using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.Models
{
    /// <summary>
    /// Model of an item of the program's menus. With a <see cref="DatabaseId"/> it reads the menus
    /// of that company database (rights editing), otherwise those of the selected one.
    /// </summary>
    public class MenuItemModel : BaseModel<MenuItem, IGenericTable<ITableField>>
    {
        public MenuItemModel() : base()
        {
        }

        public MenuItemModel(MenuItem entity, int? databaseId = null) : base(entity ?? new MenuItem())
        {
            DatabaseId = databaseId;
        }

        /// <summary>
        /// A model for the menus of the user whose menu rights are being edited.
        /// </summary>
        public MenuItemModel(int userId) : base()
        {
            UserId = userId;
        }

        /// <summary>
        /// The authentication database's id of the company database the menus come from.
        /// </summary>
        public int? DatabaseId { get; set; }

        /// <summary>
        /// The user whose menu rights are being edited.
        /// </summary>
        public int UserId { get; set; }

        public override IEnumerable<MenuItem> GetEntities(System.Linq.Expressions.Expression<System.Func<MenuItem, bool>> predicate, IEnumerable<string> includes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(GetConnectionString()))
            {
                IQueryable<MenuItem> query = dbContext.MenuItems;
                if (includes != null)
                    foreach (string include in includes)
                        query = query.Include(include);

                return query.Where(predicate).AsNoTracking().ToList();
            }
        }

        private string GetConnectionString()
        {
            if (DatabaseId.IsNullOrZero())
                return DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString;

            using (var authentication = new AuthenticationDatabaseContainer())
            {
                return DatabaseContextManager.BuildConnectionString(authentication.Databases.First(x => x.Id == DatabaseId));
            }
        }
    }
}
