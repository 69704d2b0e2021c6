/*
 * Maps niiftaxocalc onto dbo.niiftaxocalc for Entity Framework Core. Each row has required integer
 * columns profun and peso, a taxocomponenteID, and two optional references into niifxbrlc, each
 * held both as an ID and as text.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    public class niiftaxocalcMap : IEntityTypeConfiguration<niiftaxocalc>
    {
        public void Configure(EntityTypeBuilder<niiftaxocalc> builder)
        {
            builder.ToTable("niiftaxocalc", "dbo");
            builder.HasKey(x => x.id).HasName("PK_niiftaxocalc").IsClustered();

            builder.Property(x => x.id).HasColumnName(@"id").HasColumnType("int").IsRequired().UseIdentityColumn().ValueGeneratedOnAdd();
            builder.Property(x => x.empresaID).HasColumnName(@"empresaID").HasColumnType("int").IsRequired();
            builder.Property(x => x.taxocomponenteID).HasColumnName(@"taxocomponenteID").HasColumnType("int").IsRequired();
            // Because the column is nullable, the relationship configured below for it is
            // optional.
            builder.Property(x => x.xbrlcID).HasColumnName(@"xbrlcID").HasColumnType("int").IsRequired(false);
            builder.Property(x => x.xbrlcpadreID).HasColumnName(@"xbrlcpadreID").HasColumnType("int").IsRequired(false);
            builder.Property(x => x.profun).HasColumnName(@"profun").HasColumnType("int").IsRequired();
            builder.Property(x => x.xbrlc).HasColumnName(@"xbrlc").HasColumnType("nvarchar(250)").IsRequired(false).HasMaxLength(250);
            builder.Property(x => x.xbrlcpadre).HasColumnName(@"xbrlcpadre").HasColumnType("nvarchar(250)").IsRequired(false).HasMaxLength(250);
            builder.Property(x => x.peso).HasColumnName(@"peso").HasColumnType("int").IsRequired();
            builder.HasOne(a => a.empresa).WithMany(b => b.niiftaxocalcs).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_niiftaxocalc_empresa");
            
            // Both relationships target niifxbrlc, so each one names its own navigation pair and
            // constraint. Without the explicit pairs, EF Core could not tell which foreign key
            // belongs to which inverse collection.
            builder.HasOne(n => n.niifxbrlc_xbrlcID).WithMany(xb => xb.niiftaxocalcs_xbrlcID).HasForeignKey(n => n.xbrlcID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_niiftaxocalc_niifxbrlc");
            // These keys are nullable, so ClientSetNull lets EF Core null them on tracked
            // niiftaxocalc rows when the referenced niifxbrlc is deleted. The database itself
            // takes no action.
            builder.HasOne(n => n.niifxbrlc_xbrlcpadreID).WithMany(xb => xb.niiftaxocalcs_xbrlcpadreID).HasForeignKey(n => n.xbrlcpadreID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_niiftaxocalc_niifxbrlcpadre");
        }
    }
}
