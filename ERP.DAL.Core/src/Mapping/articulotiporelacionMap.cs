/*
 * Maps articulotiporelacion onto dbo.articulotiporelacion, with an identity key, a required name
 * of up to 60 characters and a foreign key to the company.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    public class articulotiporelacionMap : IEntityTypeConfiguration<articulotiporelacion>
    {
        #region Configure
        public void Configure(EntityTypeBuilder<articulotiporelacion> builder)
        {
            builder.ToTable("articulotiporelacion", "dbo");
            builder.HasKey(x => x.id).HasName("PK_articulotiporelacion").IsClustered();

            builder.Property(x => x.id).HasColumnName("id").HasColumnType("bigint").UseIdentityColumn().IsRequired().ValueGeneratedOnAdd();
            builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();
            builder.Property(x => x.nombre).HasColumnName("nombre").HasColumnType("nvarchar(60)").IsRequired().HasMaxLength(60);

            builder.HasOne(a => a.empresa).WithMany(b => b.articulotiporelaciones).HasForeignKey(c => c.empresaID).HasConstraintName("FK_articulotiporelacion_empresa").OnDelete(DeleteBehavior.ClientSetNull);

            // Unique over name and company together: two companies may each have a type with the
            // same name, but one company cannot repeat a name, and inserting such a duplicate
            // fails in the database on SaveChanges.
            builder.HasIndex(x => new { x.nombre, x.empresaID }).IsUnique(true).HasName("IX_articulotiporelacion_nombre");
        }
        #endregion
    }
}
