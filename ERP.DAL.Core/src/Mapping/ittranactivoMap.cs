/*
 * Maps the ittranactivo entity onto table dbo.ittranactivo with Entity Framework Core. Each row
 * carries asset-specific data and shares its primary key with a row of the ittran entity, giving a
 * one-to-one extension. Columns hold consumption quantity, depreciation periods and dates, lot and
 * revaluation value. The row also links to an asset and to a company.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class ittranactivoMap : IEntityTypeConfiguration<ittranactivo>
    {
        public void Configure(EntityTypeBuilder<ittranactivo> builder)
        {
            builder.ToTable("ittranactivo", schema: "dbo");
            // The primary key is declared clustered, so rows are stored physically in id order.
            builder.HasKey(x => x.id).HasName("PK_ittranactivo").IsClustered();

            // No value is generated, so the caller must set id, and it must equal the key of the
            // related ittran row.
            builder.Property(x => x.id)
                .HasColumnName("id")
                .HasColumnType("int")
                .IsRequired()
                .ValueGeneratedNever();
            builder.Property(x => x.empresaID)
                .HasColumnName("empresaID")
                .HasColumnType("int")
                .IsRequired();
            builder.Property(x => x.tipotransac)
                .HasColumnName("tipotransac")
                .HasColumnType("int")
                .IsRequired();
            // The asset reference is a bigint, wider than the other int keys in this table.
            builder.Property(x => x.activoID)
                .HasColumnName("activoID")
                .HasColumnType("bigint")
                .IsRequired();
            // numeric(15,4) allows 11 integer digits and 4 decimals.
            builder.Property(x => x.cantconsumo)
                .HasColumnName("cantconsumo")
                .HasColumnType("numeric(15,4)")
                .IsRequired();
            builder.Property(x => x.cantperiodosdeprecia)
                .HasColumnName("cantperiodosdeprecia")
                .HasColumnType("numeric(12,4)")
                .IsRequired();
            // The depreciation start date and the expiry date are both optional.
            builder.Property(x => x.fechacomienzadeprecia)
                .HasColumnName("fechacomienzadeprecia")
                .HasColumnType("date")
                .IsRequired(false);
            builder.Property(x => x.fechavence)
                .HasColumnName("fechavence")
                .HasColumnType("date")
                .IsRequired(false);
            builder.Property(x => x.lote)
                .HasColumnName("lote")
                .HasColumnType("nvarchar(30)")
                .IsRequired(false)
                .HasMaxLength(30);
            // Revaluation value is stored with 2 decimals and may not be null.
            builder.Property(x => x.vrrevaluacion)
                .HasColumnName("vrrevaluacion")
                .HasColumnType("numeric(15,2)")
                .IsRequired();

            builder
                .HasOne(a => a.atfactivo)
                .WithMany(b => b.ittranactivos)
                .HasForeignKey(c => c.activoID)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_ittranactivo_atfactivo");

            builder
                .HasOne(a => a.empresa)
                .WithMany(b => b.ittranactivos)
                .HasForeignKey(c => c.empresaID)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_ittranactivo_empresa");

            // id is both primary key and foreign key to ittran, so each ittran has at most one
            // ittranactivo. No delete behavior is set here, so the EF default for a required
            // relation applies.
            builder
                .HasOne(a => a.ittran)
                .WithOne(b => b.ittranactivo)
                .HasForeignKey<ittranactivo>(c => c.id)
                .HasConstraintName("FK_ittranactivo_ittran");
        }
    }
}
