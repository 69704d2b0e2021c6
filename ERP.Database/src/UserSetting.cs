/*
 * Declares an entity type with no members of its own beyond what BaseEntity supplies.
 */
using System;

namespace ERP.Database
{
    public class UserSetting : BaseEntity
    {
    }
}
