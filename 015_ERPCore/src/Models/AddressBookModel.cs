using System.Collections.Generic;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    public class AddressBookModel : BaseModel<AddressBook, IGenericTable<ITableField>>
    {
        public AddressBookModel() : base() { }
        public AddressBookModel(AddressBook entity) : base(entity ?? new AddressBook()) { }
        public AddressBookModel(int id, ErpDatabaseContainer dbContext) : base(id, dbContext) { }
        public AddressBookModel(int id, ErpDatabaseContainer dbContext, List<string> includes) : base(id, dbContext, includes) { }
    }
}
