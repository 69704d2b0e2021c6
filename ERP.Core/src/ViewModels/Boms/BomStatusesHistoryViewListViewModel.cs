/*
 * Loads, once per instance, the status history of one BOM for display, pairing each non-deleted
 * record with the name of the user who made it. On the first read, Items queries the database
 * through a fresh context built from the selected connection string and looks up user names
 * through a UserModel; later reads return the same collection. BomId must be set before that first
 * read, because changing it afterwards does not reload the list.
 */
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.ViewModels.Boms
{
    public class BomStatusesHistoryViewListViewModel
    {
        private ObservableCollection<BomStatusesHistoryViewListItem> _items;
        public int BomId { get; set; }

        public ObservableCollection<BomStatusesHistoryViewListItem> Items
        {
            get
            {
                if (_items == null)
                {
                    _items = new ObservableCollection<BomStatusesHistoryViewListItem>();

                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Include fetches each record's BomStatus in the same query, so it is
                        // still available after the context is disposed.
                        var bomStatusesHistory = dbContext.BomStatusesHistory.Where(x => x.BomDetailBomId == BomId && !x.IsDeleted).Include(x => x.BomStatus).ToList();

                        using (UserModel userModel = new UserModel())
                        {
                            foreach (var item in bomStatusesHistory)
                            {
                                // A UserId of 0 gives an empty name without a lookup.
                                var userName = item.UserId != 0 ? userModel.GetEntity(item.UserId).Username.ToString() : string.Empty;

                                // Going through the property does not recurse, because _items was
                                // assigned above.
                                this.Items.Add(new BomStatusesHistoryViewListItem(item, userName));
                            }
                        }
                    }
                }

                return _items;
            }
        }

        public BomStatusesHistoryViewListViewModel(int bomId)
        {
            this.BomId = bomId;
        }

        public class BomStatusesHistoryViewListItem
        {
            public BomStatusHistory Entity { get; set; }

            public string UserName { get; set; }

            public BomStatusesHistoryViewListItem(BomStatusHistory entity, string userName)
            {
                this.Entity = entity;
                this.UserName = userName;
            }
        }
    }
}
