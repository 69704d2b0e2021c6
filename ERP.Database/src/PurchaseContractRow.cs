/*
 * An entity type that adds no members of its own to BaseEntity.
 */
using System;

namespace ERP.Database
{
    public class PurchaseContractRow : BaseEntity
    {
    }
}
