using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    // tercero
    public partial class terceroMap
    {
        partial void InitializePartial(EntityTypeBuilder<tercero> builder)
        {
            // The database numbers each new partner, so idx is read back after insert.
            builder.Property(x => x.idx).ValueGeneratedOnAdd().UseIdentityColumn();
        }
    }
}
