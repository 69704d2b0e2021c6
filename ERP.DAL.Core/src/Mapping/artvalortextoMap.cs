/*
 * Maps artvalortexto, the text held for one artvalor. It is a one-to-one relationship in which the
 * row's own key is also its foreign key to artvalor, plus a many-to-one link to the owning
 * empresa. Because id is never generated, the caller must set it to the id of an existing artvalor
 * before saving, and the shared key allows at most one text row per artvalor.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;
using ERP.DAL.Core;

namespace ERP.DAL.Core.Mapping
{
    public class artvalortextoMap : IEntityTypeConfiguration<artvalortexto>
    {
        public void Configure(EntityTypeBuilder<artvalortexto> builder)
        {
            // Primary Key
            builder.ToTable("artvalortexto", "dbo").HasKey(x => x.id).HasName("PK_artvalortexto").IsClustered();

            // Properties
            builder.Property<int>(x => x.id)
                .IsRequired().HasColumnName("id").HasColumnType("int").ValueGeneratedNever();

            builder.Property<int>(x => x.empresaID)
                .IsRequired().HasColumnName("empresaID").HasColumnType("int");

            // valortexto is required and capped at 500 characters by its nvarchar(500) column.
            builder.Property<string>(x => x.valortexto)
                .IsRequired().HasColumnName("valortexto").HasColumnType("nvarchar(500)").HasMaxLength(500);

            // Table & Column Mappings
            builder.HasOne(a => a.artvalor).WithOne(b => b.artvalortexto).HasForeignKey<artvalortexto>(c => new { c.id }).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_artvalortexto_valorID");
            builder.HasOne(a => a.empresa).WithMany(b => b.artvalortextos).HasForeignKey(c => new { c.empresaID }).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_artvalortexto_empresaID");
        }
    }
}
