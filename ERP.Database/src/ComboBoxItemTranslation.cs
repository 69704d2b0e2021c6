/*
 * Declares an entity type that has no members of its own beyond those inherited from BaseEntity.
 */
using System;

namespace ERP.Database
{
    public class ComboBoxItemTranslation : BaseEntity
    {
    }
}
