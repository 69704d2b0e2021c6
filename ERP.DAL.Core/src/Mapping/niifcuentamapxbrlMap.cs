/*
 * Maps niifcuentamapxbrl onto dbo.niifcuentamapxbrl for Entity Framework Core. Each row links a
 * cuenta, an empresa and a niiftaxonomia row. Each of the three foreign keys gets a named
 * constraint with no database cascade. A unique index stops the same combination from being stored
 * twice.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    public class niifcuentamapxbrlMap : IEntityTypeConfiguration<niifcuentamapxbrl>
    {
        public void Configure(EntityTypeBuilder<niifcuentamapxbrl> builder)
        {
            builder.ToTable("niifcuentamapxbrl", "dbo");
            builder.HasKey(x => x.id).HasName("PK_niifcuentamapxbrl").IsClustered();

            builder.Property(x => x.id).HasColumnName(@"id").HasColumnType("int").IsRequired().UseIdentityColumn().ValueGeneratedOnAdd();
            builder.Property(x => x.empresaID).HasColumnName(@"empresaID").HasColumnType("int").IsRequired();
            // cuentaID is text rather than an integer, so the key it references on cuenta must
            // also be a string for the relationship below to map.
            builder.Property(x => x.cuentaID).HasColumnName(@"cuentaID").HasColumnType("nvarchar(15)").IsRequired().HasMaxLength(15);
            builder.Property(x => x.taxonomiaID).HasColumnName(@"taxonomiaID").HasColumnType("int").IsRequired();
            builder.HasOne(a => a.cuenta).WithMany(b => b.niifcuentamapxbrl).HasForeignKey(c => c.cuentaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_niifcuentamapxbrl_cuenta");
            builder.HasOne(a => a.empresa).WithMany(b => b.niifcuentamapxbrl).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_niifcuentamapxbrl_empresa");
            builder.HasOne(a => a.niiftaxonomia).WithMany(b => b.niifcuentamapxbrl).HasForeignKey(c => c.taxonomiaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_niifcuentamapxbrl_niiftaxonomia");
            // For example, account 1105 linked to taxonomy 3 for empresa 1 can be stored once. The
            // same account may still link to other taxonomies or appear under other empresas.
            builder.HasIndex(x => new { x.cuentaID, x.taxonomiaID, x.empresaID }).IsUnique().HasName("IX_niifcuentamapxbrl_cuentaxbrl");
        }
    }
}
