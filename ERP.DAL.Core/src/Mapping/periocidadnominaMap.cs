/*
 * Maps the periocidadnomina table in the th schema for Entity Framework Core. It declares the
 * columns, an identity key named codigo, a required link to empresa and a unique index on name and
 * company. The periocidadesnomina and periodonomi mappings point their periocidadnominaID foreign
 * keys here and fill this entity's periocidadesnominas and periodonomis collections.
 */
using ERP.Entities.Mobile;
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    // periocidadnomina
    public class periocidadnominaMap : IEntityTypeConfiguration<periocidadnomina>
    {
        public void Configure(EntityTypeBuilder<periocidadnomina> builder)
        {
            // Table & Column Mappings
            builder.ToTable("periocidadnomina", "th");
            // The key is codigo, not id, and the identity column generates it, so callers do not
            // supply it on insert.
            builder.Property(x => x.codigo).HasColumnName("codigo").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn();
            builder.Property(x => x.nombre).HasColumnName("nombre").HasColumnType("nvarchar(50)").IsRequired().HasMaxLength(50);
            builder.Property(x => x.dias).HasColumnName("dias").HasColumnType("int").IsRequired();
            // fin_de_semana is the only optional column in this table, and it holds at most two
            // characters.
            builder.Property(x => x.fin_de_semana).HasColumnName("fin_de_semana").HasColumnType("nvarchar(2)").IsRequired(false).HasMaxLength(2);
            builder.Property(x => x.fechainicio).HasColumnName("fechainicio").HasColumnType("date").IsRequired();
            builder.Property(x => x.diaspagar).HasColumnName("diaspagar").HasColumnType("int").IsRequired();
            builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();
            // tipo is required but holds at most one character.
            builder.Property(x => x.tipo).HasColumnName("tipo").HasColumnType("nvarchar(1)").IsRequired().HasMaxLength(1);
            // Primary Key
            builder.HasKey(x => x.codigo)
            .HasName("PK_periocidadnomina").IsClustered();

            // Relationships
            builder.HasOne(a => a.empresa)
            .WithMany(b => b.periocidadnominas)
            .HasForeignKey(c => c.empresaID)
            .HasConstraintName("FK_periocidadnomina_empresa")
            .OnDelete(DeleteBehavior.ClientSetNull);

            // Indexes
            var index = builder.HasIndex(x => new { x.nombre, x.empresaID })
            .HasName("IX_nombre");
            // Unique on nombre per empresaID, so each company can use the same names.
            index.IsUnique();
        }
    }
}
