/*
 * Maps jornadafis to dbo.jornadafis, one row per fecha and empresaID, with an identity key, an
 * abierta flag and a row version for concurrency checks.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    using ERP.Entities;

    public class jornadafisMap : IEntityTypeConfiguration<jornadafis>
    {
        public void Configure(EntityTypeBuilder<jornadafis> builder)
        {
            builder.ToTable("jornadafis", "dbo");

            builder
                .HasKey(x => x.id)
                .HasName("PK_jornadafis")
                .IsClustered();

            builder.Property(x => x.id)
                .HasColumnName("id")
                .HasColumnType("int")
                .IsRequired()
                .UseIdentityColumn(1, 1)
                .ValueGeneratedOnAdd();

            // A date column keeps no time of day, so if the property carries times, two values on
            // the same day land on the same fecha and clash under the unique index below.
            builder.Property(x => x.fecha)
                .HasColumnName("fecha")
                .HasColumnType("date")
                .IsRequired();

            builder.Property(x => x.abierta)
                .HasColumnName("abierta")
                .HasColumnType("bit")
                .IsRequired();

            // The database sets versionfila on each write; saving with a stale value, as when two
            // users change abierta at once, makes EF throw a concurrency exception.
            builder.Property(x => x.versionfila)
                .HasColumnName("versionfila")
                .HasColumnType("timestamp(8)")
                .HasMaxLength(8)
                .IsFixedLength()
                .IsRequired()
                .IsRowVersion();

            builder.Property(x => x.empresaID)
                .HasColumnName("empresaID")
                .HasColumnType("int")
                .IsRequired();

            builder
                .HasOne(a => a.empresa)
                .WithMany(b => b.jornadafis)
                .HasForeignKey(c => c.empresaID)
                .HasConstraintName("FK_jornadafis_empresa")
                .OnDelete(DeleteBehavior.ClientSetNull);

            // The unique index covers fecha and empresaID, so each company holds at most one row
            // per date.
            builder
                .HasIndex(x => new { x.fecha, x.empresaID }
                , "IX_fecha")
                .IsUnique();
        }
    }
}
