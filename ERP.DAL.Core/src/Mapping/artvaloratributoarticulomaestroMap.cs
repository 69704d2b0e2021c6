/*
 * Maps artvaloratributoarticulomaestro, a link table that assigns an artvalor to an attribute of
 * an article, with each row owned by a company. Configure sets an identity clustered key, four
 * required foreign keys and one unique index. The foreign keys are many-to-one, each referenced
 * entity lists the rows as artvaloratributoarticulomaestros, and none of them cascades on delete.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;
using ERP.DAL.Core;

namespace ERP.DAL.Core.Mapping
{
    /// <summary>
    /// Implements IEntityTypeConfiguration, so the whole mapping for this entity is applied to the
    /// model as one unit through Configure.
    /// </summary>
    public class artvaloratributoarticulomaestroMap : IEntityTypeConfiguration<artvaloratributoarticulomaestro>
    {
        /// <summary>
        /// Same shape as the base-article table, but keyed by articulobasemaestroID. The composite
        /// index leads with empresaID, then article, attribute and value, so it serves lookups that
        /// filter by company first. It is unique, so the same combination cannot be stored twice.
        /// </summary>
        public void Configure(EntityTypeBuilder<artvaloratributoarticulomaestro> builder)
        {
            // Primary Key
            builder.ToTable("artvaloratributoarticulomaestro", "dbo").HasKey(x => x.id).HasName("PK_artvaloratributoarticulomaestro").IsClustered();

            // Properties
            builder.Property<int>(x => x.id)
                .IsRequired().HasColumnName("id").HasColumnType("int").UseIdentityColumn().ValueGeneratedOnAdd();

            builder.Property<int>(x => x.empresaID)
                .IsRequired().HasColumnName("empresaID").HasColumnType("int");

            // articulobasemaestroID is a bigint held as a long. It is the foreign key of the
            // articulobase navigation, so the referenced article is reached through that property.
            builder.Property<long>(x => x.articulobasemaestroID)
                .IsRequired().HasColumnName("articulobasemaestroID").HasColumnType("bigint");

            builder.Property<int>(x => x.atributoID)
                .IsRequired().HasColumnName("atributoID").HasColumnType("int");

            builder.Property<int>(x => x.valorID)
                .IsRequired().HasColumnName("valorID").HasColumnType("int");

            // Table & Column Mappings
            builder.HasOne(a => a.artatributo).WithMany(b => b.artvaloratributoarticulomaestros).HasForeignKey(c => new { c.atributoID }).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_artvaloratributoarticulomaestro_atributo");
            builder.HasOne(a => a.articulobase).WithMany(b => b.artvaloratributoarticulomaestros).HasForeignKey(c => new { c.articulobasemaestroID }).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_artvaloratributoarticulomaestro_articulobase");
            builder.HasOne(a => a.artvalor).WithMany(b => b.artvaloratributoarticulomaestros).HasForeignKey(c => new { c.valorID }).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_artvaloratributoarticulomaestro_artvalor");
            // empresaID backs this relationship and is also the leading index column. Because
            // valorID is part of the index, company 3 may give article 10, attribute 2 the values
            // 7 and 8, but not value 7 twice.
            builder.HasOne(a => a.empresa).WithMany(b => b.artvaloratributoarticulomaestros).HasForeignKey(c => new { c.empresaID }).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_artvaloratributoarticulomaestro_empresa");

            // Indexes
            builder.HasIndex(x => new { x.empresaID, x.articulobasemaestroID, x.atributoID, x.valorID }).IsUnique().HasName("IXU_artvaloratributoarticulomaestro_valorID");
        }
    }
}
