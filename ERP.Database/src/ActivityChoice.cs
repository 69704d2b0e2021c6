/*
 * Entity with no members beyond those BaseEntity supplies.
 */
using System;

namespace ERP.Database
{
    public class ActivityChoice : BaseEntity
    {
    }
}
