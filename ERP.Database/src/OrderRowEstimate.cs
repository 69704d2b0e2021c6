/*
 * Declares an entity with no members of its own beyond those of BaseEntity.
 */
using System;

namespace ERP.Database
{
    public class OrderRowEstimate : BaseEntity
    {
    }
}
