/*
 * An entity type that adds no members to BaseEntity.
 */
using System;

namespace ERP.Database
{
    public class PurchaseContract : BaseEntity
    {
    }
}
