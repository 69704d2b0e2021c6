/*
 * Maps the planfideliza entity to the dbo.planfideliza table for Entity Framework Core, setting
 * its two-character key, its column types and lengths, and its required link to an empresa row.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class planfidelizaMap : IEntityTypeConfiguration<planfideliza>
    {
        public void Configure(EntityTypeBuilder<planfideliza> builder)
        {
            builder.ToTable("planfideliza","dbo");
            builder.HasKey(x => x.codigo).IsClustered().HasName("PK_planfideliza");
            // The database never generates this key, so every new row must carry its own codigo of
            // at most two characters before it is saved.
            builder.Property(x => x.codigo).HasColumnName("codigo").HasColumnType("nvarchar(2)").IsRequired().HasMaxLength(2).ValueGeneratedNever();
            builder.Property(x => x.nombre).HasColumnName("nombre").HasColumnType("nvarchar(50)").IsRequired().HasMaxLength(50);
            builder.Property(x => x.noacumulatot).HasColumnName("noacumulatot").HasColumnType("bit").IsRequired();
            // tipo is a single non-Unicode fixed-length character, so any value longer than one
            // character cannot be stored.
            builder.Property(x => x.tipo).HasColumnName("tipo").HasColumnType("char(1)").IsUnicode(false).IsFixedLength().IsRequired().HasMaxLength(1);
            builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();

            builder.HasOne(a => a.empresa).WithMany(b => b.planfidelizas).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_planfideliza_empresa");
        }
    }
}
