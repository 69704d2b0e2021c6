/*
 * Maps cargo to the th.cargo table, keyed by a three-character code that the application supplies.
 * It has three foreign keys: empresa and riesgo are required, and unidadorganizativa is optional.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    public class cargoMap : IEntityTypeConfiguration<cargo>
    {
        public void Configure(EntityTypeBuilder<cargo> builder)
        {
            // Table & column mapping
            builder.ToTable("cargo", "th");
            builder.HasKey(x => x.codigo).HasName("PK_cargo").IsClustered();
            builder.Property(x => x.codigo).HasColumnName(@"codigo").HasColumnType("nvarchar(3)").IsRequired().HasMaxLength(3).ValueGeneratedNever();
            builder.Property(x => x.nombre).HasColumnName(@"nombre").HasColumnType("nvarchar(50)").IsRequired().HasMaxLength(50);
            // tipo is an optional single character with no relationship, so the database checks
            // only its length.
            builder.Property(x => x.tipo).HasColumnName(@"tipo").HasColumnType("nvarchar(1)").IsRequired(false).HasMaxLength(1);
            // riesgoID cannot be null, while unidadorganizativaID below may be null, so a cargo
            // can exist without an organizational unit.
            builder.Property(x => x.riesgoID).HasColumnName(@"riesgoID").HasColumnType("nvarchar(1)").IsRequired().HasMaxLength(1);
            builder.Property(x => x.unidadorganizativaID).HasColumnName(@"unidadorganizativaID").HasColumnType("nvarchar(4)").IsRequired(false).HasMaxLength(4);
            builder.Property(x => x.empresaID).HasColumnName(@"empresaID").HasColumnType("int").IsRequired();

            // Foreign keys
            builder.HasOne(a => a.empresa).WithMany(b => b.cargos).HasForeignKey(c => c.empresaID).HasConstraintName("FK_cargo_empresa").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.riesgo).WithMany(b => b.cargos).HasForeignKey(c => c.riesgoID).HasConstraintName("FK_cargo_riesgo").OnDelete(DeleteBehavior.ClientSetNull);
            // With ClientSetNull the database does no cascading delete. Deleting a referenced row
            // fails at the constraint while cargo rows still point at it, unless EF has already
            // nulled the optional key on tracked cargo entities.
            builder.HasOne(a => a.unidadorganizativa).WithMany(b => b.cargos).HasForeignKey(c => c.unidadorganizativaID).HasConstraintName("FK_cargo_unidadorganizativa").OnDelete(DeleteBehavior.ClientSetNull);

        }
    }
}
