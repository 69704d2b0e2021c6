/*
 * A search row for a user that carries only the overridden Id.
 */
using System;

namespace ERP.Database.DynaSearchs
{
    public class UserDynaSearchItem : BaseDynaSearchItem
    {
        public override int Id { get; set; }
    }
}
