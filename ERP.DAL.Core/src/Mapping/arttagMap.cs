/*
 * Maps arttag to dbo.arttag for EF Core, keyed on id, and attaches each row to one empresa that
 * lists it in its arttags collection.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class arttagMap : IEntityTypeConfiguration<arttag>
    {
        public void Configure(EntityTypeBuilder<arttag> builder)
        {
            builder.ToTable("arttag", "dbo");
            builder.HasKey(x => x.id).HasName("PK_arttag");
            // With ClientSetNull, the database does not cascade deletes, and EF clears empresaID
            // only on loaded rows.
            builder.HasOne(a => a.empresa).WithMany(b => b.arttags).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_arttag_empresa");
        }
    }
}
