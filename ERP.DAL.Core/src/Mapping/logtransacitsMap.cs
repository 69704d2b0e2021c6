/*
 * Maps logtransacits onto dbo.logtransacits, with required links to empresa and to a parent
 * logtransac row through logtransacID. Both relationships use ClientSetNull, so the database
 * constraints carry no cascade, and EF only touches tracked dependents when a principal is
 * deleted.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    public class logtransacitsMap : IEntityTypeConfiguration<logtransacits>
    {
        public void Configure(EntityTypeBuilder<logtransacits> builder)
        {
            builder.ToTable("logtransacits", "dbo");
            builder.HasKey(x => x.id).HasName("PK_logtransacits").IsClustered();
            builder.Property(x => x.id).HasColumnName("id").HasColumnType("int").IsRequired().UseIdentityColumn(1, 1).ValueGeneratedOnAdd();
            // logtransacID is bigint while this table's own id is int. A foreign key column must
            // share the type of the key it references.
            builder.Property(x => x.logtransacID).HasColumnName("logtransacID").HasColumnType("bigint").IsRequired();
            // tablait is required and holds at most 4 characters.
            builder.Property(x => x.tablait).HasColumnName("tablait").HasColumnType("nvarchar(4)").IsRequired().HasMaxLength(4);
            builder.Property(x => x.itID).HasColumnName("itID").HasColumnType("int").IsRequired();
            // numerror and descripcion are optional, and descripcion allows up to 2000 characters.
            builder.Property(x => x.numerror).HasColumnName("numerror").HasColumnType("int").IsRequired(false);
            builder.Property(x => x.descripcion).HasColumnName("descripcion").HasColumnType("nvarchar(2000)").IsRequired(false).HasMaxLength(2000);
            builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();
            builder.HasOne(a => a.empresa).WithMany(b => b.logtransacits).HasConstraintName("FK_logtransacits_empresa").HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.logtransac).WithMany(b => b.logtransacits).HasConstraintName("FK_logtransacits_logtransac").HasForeignKey(c => c.logtransacID).OnDelete(DeleteBehavior.ClientSetNull);
        }
    }
}
