#nullable enable
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping;

/// <summary>
/// Maps payment terms to dbo.condipago. Each row belongs to one empresa and one fpago.
/// </summary>
public class condipagoMap : IEntityTypeConfiguration<condipago>
{
    /// <summary>
    /// Every column except the four audit fields is required, so all three plazo and dtofin pairs
    /// must be set before saving. As numeric(5,2) a discount holds at most 999.99. As numeric(12,2)
    /// cupo holds at most 9,999,999,999.99.
    /// </summary>
    public void Configure(EntityTypeBuilder<condipago> builder)
    {
        // Primary Key
        builder.ToTable("condipago", "dbo");
        // codigo is never generated, so the caller supplies a code of up to 4 characters.
        // Inserting a code that already exists fails on the primary key.
        builder.HasKey(x => x.codigo).HasName("PK_condipago").IsClustered();

        // Dbf mapping  Required: N  AllowNull: N
        builder.Property(x => x.codigo).HasColumnName("codigo").HasColumnType("nvarchar(4)").IsRequired().HasMaxLength(4).ValueGeneratedNever();

        // Dbf mapping  Required: N  AllowNull: N
        builder.Property(x => x.nombre).HasColumnName("nombre").HasColumnType("nvarchar(80)").IsRequired().HasMaxLength(80);

        // Dbf mapping  Required: N  AllowNull: N
        builder.Property(x => x.fpagoID).HasColumnName("fpagoID").HasColumnType("nvarchar(3)").IsRequired().HasMaxLength(3);

        // Dbf mapping  Required: N  AllowNull: N
        builder.Property(x => x.plazo).HasColumnName("plazo").HasColumnType("int").IsRequired();

        // Dbf mapping  Required: N  AllowNull: N
        builder.Property(x => x.plazo2).HasColumnName("plazo2").HasColumnType("int").IsRequired();

        // Dbf mapping  Required: N  AllowNull: N
        builder.Property(x => x.plazo3).HasColumnName("plazo3").HasColumnType("int").IsRequired();

        // Dbf mapping  Required: N  AllowNull: N
        builder.Property(x => x.dtofin).HasColumnName("dtofin").HasColumnType("numeric(5,2)").IsRequired();

        // Dbf mapping  Required: N  AllowNull: N
        builder.Property(x => x.dtofin2).HasColumnName("dtofin2").HasColumnType("numeric(5,2)").IsRequired();

        // Dbf mapping  Required: N  AllowNull: N
        builder.Property(x => x.dtofin3).HasColumnName("dtofin3").HasColumnType("numeric(5,2)").IsRequired();

        // Dbf mapping  Required: N  AllowNull: N
        builder.Property(x => x.diastolerancia).HasColumnName("diastolerancia").HasColumnType("int").IsRequired();

        // Dbf mapping  Required: N  AllowNull: N
        builder.Property(x => x.cupo).HasColumnName("cupo").HasColumnType("numeric(12,2)").IsRequired();

        // Dbf mapping  Required: N  AllowNull: N
        builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();

        // Dbf mapping  Required: N  AllowNull: N
        builder.Property(x => x.acumuladtofin).HasColumnName("acumuladtofin").HasColumnType("bit").IsRequired();

        // Dbf mapping  Required: N  AllowNull: Y  Size: 25  Cpdbtype: C
        builder.Property(x => x.creadopor).HasColumnName("creadopor").HasColumnType("nvarchar(25)").IsRequired(false).HasMaxLength(25);

        // Dbf mapping  Required: N  AllowNull: Y  Size: 8  Cpdbtype: T
        builder.Property(x => x.fcreo).HasColumnName("fcreo").HasColumnType("datetime").IsRequired(false);

        // Dbf mapping  Required: N  AllowNull: Y  Size: 25  Cpdbtype: C
        builder.Property(x => x.modifipor).HasColumnName("modifipor").HasColumnType("nvarchar(25)").IsRequired(false).HasMaxLength(25);

        // Dbf mapping  Required: N  AllowNull: Y  Size: 8  Cpdbtype: T
        builder.Property(x => x.fupdate).HasColumnName("fupdate").HasColumnType("datetime").IsRequired(false);


        // Foreign keys
        builder.HasOne(a => a.empresa).WithMany(b => b.condipagos).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_condipago_empresa");
        // ClientSetNull creates the database constraints without a cascade, and both keys are
        // required. An empresa or fpago that still has payment terms therefore cannot be deleted
        // until those rows are moved or removed.
        builder.HasOne(a => a.fpago).WithMany(b => b.condipagos).HasForeignKey(c => c.fpagoID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_condipago_fpago");
    }
}
