/*
 * Maps seguimientoimagen to dbo.seguimientoimagen, recording a timestamp for an articulo and an
 * empresa under an identity key.
 */
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.EntityFrameworkCore;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    public class seguimientoimagenMap : IEntityTypeConfiguration<seguimientoimagen>
    {
        public seguimientoimagenMap()
        {
        }

        public void Configure(EntityTypeBuilder<seguimientoimagen> builder)
        {
            // Table & Column Mappings
            builder.ToTable("seguimientoimagen", "dbo");
            builder.HasKey(x => x.id).IsClustered().HasName("PK_seguimientoimagen");
            builder.Property(x => x.id).HasColumnName("id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(seed:1,increment:1);
            // articuloID is a string foreign key of at most 35 characters, so it must match the
            // key type of articulo.
            builder.Property(x => x.articuloID).HasColumnName("articuloID").HasColumnType("nvarchar(35)").IsRequired().HasMaxLength(35);
            // datetime starts at 1753, so a DateTime left at its default year 1 is rejected on
            // insert rather than stored.
            builder.Property(x => x.fechahora).HasColumnName("fechahora").HasColumnType("datetime").IsRequired();
            builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();
            // Relationships
            builder.HasOne(a => a.articulo).WithMany(b => b.seguimientoimagenes).HasForeignKey(c => c.articuloID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_seguimientoimagen_articulo");
            // ClientSetNull adds no cascade in the database: deleting an empresa that rows here
            // still reference fails unless those rows are removed or reassigned first.
            builder.HasOne(a => a.empresa).WithMany(b => b.seguimientoimagenes).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_seguimientoimagen_empresa");
        }
    }
}
