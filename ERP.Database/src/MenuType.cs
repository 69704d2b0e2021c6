/*
 * Adds no members to BaseEntity and exists only as its own type.
 */
using System;

namespace ERP.Database
{
    public class MenuType : BaseEntity
    {
    }
}
