/*
 * Configures EF Core to map the tiempolaboral_personalizado entity to table
 * "tiempolaboral_personalizado" in schema "th". It sets the column types, an identity key, a
 * unique composite index and two required foreign keys. EF Core calls Configure when this
 * configuration is applied to the model builder.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class tiempolaboral_personalizadoMap : IEntityTypeConfiguration<tiempolaboral_personalizado>
    {
        public void Configure(EntityTypeBuilder<tiempolaboral_personalizado> builder)
        {
            builder.ToTable("tiempolaboral_personalizado", "th");
            builder.HasKey(x => x.id).IsClustered().HasName("PK_tiempolaboral_personalizado");
            // Propiedades
            builder.Property(x => x.id).HasColumnName(@"id").HasColumnType("int").IsRequired().UseIdentityColumn().ValueGeneratedOnAdd();
            // numeric(28,13) holds up to 15 integer digits and 13 decimal places.
            builder.Property(x => x.diasmeslaboral).HasColumnName(@"diasmeslaboral").HasColumnType("numeric(28,13)").IsRequired();
            builder.Property(x => x.horasmeslaboral).HasColumnName(@"horasmeslaboral").HasColumnType("numeric(28,13)").IsRequired();
            // Nullable and generated on add or update, so EF Core expects the database to supply
            // this value and reads it back after inserts and updates.
            builder.Property(x => x.horasturnolaboral).HasColumnName(@"horasturnolaboral").HasColumnType("numeric(38,10)").ValueGeneratedOnAddOrUpdate().IsRequired(false);
            builder.Property(x => x.horasturnolaboralapagar).HasColumnName(@"horasturnolaboralapagar").HasColumnType("numeric(28,13)").IsRequired();
            builder.Property(x => x.empresaID).HasColumnName(@"empresaID").HasColumnType("int").IsRequired();
            builder.Property(x => x.areadatosID).HasColumnName(@"areadatosID").HasColumnType("int").IsRequired();
            // Índices
            builder.HasIndex(x => new { x.diasmeslaboral, x.horasmeslaboral, x.empresaID, x.areadatosID }).IsUnique().HasName("IX_tiempolaboral_personalizado");
            // Restricciones de Llave Foránea
            builder.HasOne(a => a.areadatos).WithMany(b => b.tiempolaboral_personalizados).HasForeignKey(c => c.areadatosID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_tiempolaboral_personalizado_areadatos");
            builder.HasOne(a => a.empresa).WithMany(b => b.tiempolaboral_personalizados).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_tiempolaboral_personalizado_empresa");
        }
    }
}
