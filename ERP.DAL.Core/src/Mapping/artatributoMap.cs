/*
 * Maps artatributo onto dbo.artatributo for Entity Framework Core. Each attribute belongs to one
 * empresa and one arttipoatributo, carries the esvariante and esvisible flags and an optional text
 * default, and its nombre must be unique within its empresa.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    public class artatributoMap : IEntityTypeConfiguration<artatributo>
    {
        public void Configure(EntityTypeBuilder<artatributo> builder)
        {
            // Primary Key
            builder.ToTable("artatributo", "dbo");
            // SQL Server assigns the identity id on insert and it is the clustered key, so the
            // business uniqueness rule is kept by the composite index at the end, not by the key.
            builder.HasKey(x => x.id).HasName("PK_artatributo").IsClustered();

            // Properties
            builder.Property(x => x.id)
                .IsRequired()
                .ValueGeneratedOnAdd()
                .HasColumnName("id")
                .HasColumnType("int")
                .UseIdentityColumn();

            builder.Property(x => x.empresaID)
                .IsRequired()
                .HasColumnName("empresaID")
                .HasColumnType("int");

            builder.Property(x => x.tipoatributoID)
                .IsRequired()
                .HasColumnName("tipoatributoID")
                .HasColumnType("int");

            builder.Property(x => x.nombre)
                .IsRequired()
                .HasColumnName("nombre")
                .HasColumnType("nvarchar(100)")
                .HasMaxLength(100);

            // codigo_externo and valortextopredet are the only nullable columns in this mapping;
            // every other column must be set before save, and the bool flags map to NOT NULL bit.
            builder.Property(x => x.codigo_externo)
                .IsRequired(false)
                .HasColumnName("codigo_externo")
                .HasColumnType("nvarchar(15)")
                .HasMaxLength(15);

            builder.Property(x => x.esvariante)
                .IsRequired()
                .HasColumnName("esvariante")
                .HasColumnType("bit");

            builder.Property(x => x.esvisible)
                .IsRequired()
                .HasColumnName("esvisible")
                .HasColumnType("bit");

            builder.Property(x => x.valortextopredet)
                .IsRequired(false)
                .HasColumnName("valortextopredet")
                .HasColumnType("nvarchar(500)")
                .HasMaxLength(500);

            // Relationships
            builder.HasOne(a => a.arttipoatributo)
                .WithMany(b => b.artatributos)
                .HasForeignKey(c => c.tipoatributoID)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_artatributo_tipotributoID");

            // The unique index that follows covers (empresaID, nombre): a nombre of Color may
            // exist once for empresa 1 and once for empresa 2, but a second Color for empresa 1
            // fails on save.
            builder.HasOne(a => a.empresa)
                .WithMany(b => b.artatributos)
                .HasForeignKey(c => c.empresaID)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_artatributo_empresaID");

            // Indexes
            builder.HasIndex(x => new 
            { 
                x.empresaID, 
                x.nombre 
            })
            .IsUnique()
            .HasName("IX_artatributo");
        }
    }
}
