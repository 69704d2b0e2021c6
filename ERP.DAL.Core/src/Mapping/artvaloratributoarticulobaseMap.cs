/*
 * Maps artvaloratributoarticulobase, a link table that assigns an artvalor to an attribute of a
 * base article within a company. Each row holds four required foreign keys. Each is configured as
 * a many-to-one relationship, and the referenced entity exposes the rows as
 * artvaloratributoarticulobases. All four use ClientSetNull, so the generated constraints do not
 * cascade, and a referenced row cannot be deleted in the database while link rows still point at
 * it.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;
using ERP.DAL.Core;

namespace ERP.DAL.Core.Mapping
{
    public class artvaloratributoarticulobaseMap : IEntityTypeConfiguration<artvaloratributoarticulobase>
    {
        public void Configure(EntityTypeBuilder<artvaloratributoarticulobase> builder)
        {
            // Primary Key
            builder.ToTable("artvaloratributoarticulobase", "dbo").HasKey(x => x.id).HasName("PK_artvaloratributoarticulobase").IsClustered();

            // Properties
            builder.Property<int>(x => x.id)
                .IsRequired().HasColumnName("id").HasColumnType("int").UseIdentityColumn().ValueGeneratedOnAdd();

            builder.Property<int>(x => x.empresaID)
                .IsRequired().HasColumnName("empresaID").HasColumnType("int");

            // articulobaseID is a long stored as bigint, unlike the int keys beside it, and backs
            // the FK_artvaloratributoarticulobase_articulobase relationship.
            builder.Property<long>(x => x.articulobaseID)
                .IsRequired().HasColumnName("articulobaseID").HasColumnType("bigint");

            builder.Property<int>(x => x.atributoID)
                .IsRequired().HasColumnName("atributoID").HasColumnType("int");

            builder.Property<int>(x => x.valorID)
                .IsRequired().HasColumnName("valorID").HasColumnType("int");

            // Table & Column Mappings
            builder.HasOne(a => a.artatributo).WithMany(b => b.artvaloratributoarticulobases).HasForeignKey(c => new { c.atributoID }).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_artvaloratributoarticulobase_atributoID");
            builder.HasOne(a => a.articulobase).WithMany(b => b.artvaloratributoarticulobases).HasForeignKey(c => new { c.articulobaseID }).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_artvaloratributoarticulobase_articulobase");
            // valorID points at artvalor through FK_artvaloratributoarticulobase_valorID, which is
            // the name the database reports when an insert or update breaks this link.
            builder.HasOne(a => a.artvalor).WithMany(b => b.artvaloratributoarticulobases).HasForeignKey(c => new { c.valorID }).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_artvaloratributoarticulobase_valorID");
            builder.HasOne(a => a.empresa).WithMany(b => b.artvaloratributoarticulobases).HasForeignKey(c => new { c.empresaID }).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_artvaloratributoarticulobase_empresaID");
        }
    }
}
