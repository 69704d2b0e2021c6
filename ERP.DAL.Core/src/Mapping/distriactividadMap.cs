/*
 * Maps the distriactividad entity onto dbo.distriactividad for Entity Framework Core, with an int
 * identity key, a required name, an optional two-character tipo and a required link to empresa.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    public class distriactividadMap : IEntityTypeConfiguration<distriactividad>
    {
        public void Configure(EntityTypeBuilder<distriactividad> builder)
        {
            builder.ToTable("distriactividad", "dbo");
            builder.HasKey(x => x.id).HasName("PK_distriactividad").IsClustered();
            builder.Property(x => x.id).HasColumnName("id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(1, 1);
            builder.Property(x => x.nombre).HasColumnName("nombre").HasColumnType("nvarchar(70)").IsRequired().HasMaxLength(70);
            builder.Property(x => x.tipo).HasColumnName("tipo").HasColumnType("nvarchar(2)").IsRequired(false).HasMaxLength(2);
            builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();

            // The unique index covers nombre alone, not nombre together with empresaID, so two
            // companies cannot use the same name, and a duplicate insert fails in the database.
            builder.HasIndex(x => x.nombre).IsUnique(true).HasName("IX_nombre");

            builder.HasOne(a => a.empresa).WithMany(b => b.distriactividades).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_distriactividad_empresa");
        }
    }
}
