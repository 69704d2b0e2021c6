/*
 * Maps devolcausal to dbo.devolcausal for EF Core, keyed on id, and attaches each row to one
 * empresa that lists it in its devolcausales collection.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class devolcausalMap : IEntityTypeConfiguration<devolcausal>
    {
        public void Configure(EntityTypeBuilder<devolcausal> builder)
        {
            builder.ToTable("devolcausal", "dbo");
            builder.HasKey(x => x.id).HasName("PK_devolcausal");
            // ClientSetNull means the database does not cascade, and EF nulls empresaID only on
            // tracked rows.
            builder.HasOne(a => a.empresa).WithMany(b => b.devolcausales).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_devolcausal_empresa");
        }
    }
}
