#nullable enable
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping;

/// <summary>
/// Maps recurring service charges on property contracts to ph.consservicio.
/// </summary>
public class consservicioMap : IEntityTypeConfiguration<consservicio>
{
    /// <summary>
    /// valor as numeric(15,2) holds up to 13 integer digits. cantidad as numeric(15,4) holds up to
    /// 11, for example 99,999,999,999.9999. periodoini and periodofin are date columns, so no time
    /// of day is kept.
    /// </summary>
    public void Configure(EntityTypeBuilder<consservicio> builder)
    {
        // Primary Key
        builder.ToTable("consservicio", "ph");
        // id is an identity starting at 1 and stepping by 1. EF leaves it out of the insert and
        // reads the new value back.
        builder.HasKey(x => x.id).HasName("PK_consservicio").IsClustered();

        // Dbf mapping  Required: Y  AllowNull: N
        builder.Property(x => x.id).HasColumnName("id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(1, 1);

        // Dbf mapping  Required: N  AllowNull: N
        builder.Property(x => x.activo).HasColumnName("activo").HasColumnType("bit").IsRequired();

        // Dbf mapping  Required: N  AllowNull: Y
        builder.Property(x => x.contratocopID).HasColumnName("contratocopID").HasColumnType("int").IsRequired(false);

        // Dbf mapping  Required: N  AllowNull: N  Size: 35  Cpdbtype: C
        builder.Property(x => x.servicioID).HasColumnName("servicioID").HasColumnType("nvarchar(35)").IsRequired().HasMaxLength(35);

        // Dbf mapping  Required: N  AllowNull: N
        builder.Property(x => x.valor).HasColumnName("valor").HasColumnType("numeric(15,2)").IsRequired();

        // Dbf mapping  Required: N  AllowNull: N
        builder.Property(x => x.cantidad).HasColumnName("cantidad").HasColumnType("numeric(15,4)").IsRequired();

        // Dbf mapping  Required: N  AllowNull: N  Size: 1  Cpdbtype: C
        builder.Property(x => x.tipo).HasColumnName("tipo").HasColumnType("nvarchar(1)").IsRequired().HasMaxLength(1);

        // Dbf mapping  Required: N  AllowNull: N  Size: 1  Cpdbtype: C
        builder.Property(x => x.comoaplica).HasColumnName("comoaplica").HasColumnType("nvarchar(1)").IsRequired().HasMaxLength(1);

        // Dbf mapping  Required: N  AllowNull: N  Size: 8  Cpdbtype: D
        builder.Property(x => x.periodoini).HasColumnName("periodoini").HasColumnType("date").IsRequired();

        // Dbf mapping  Required: N  AllowNull: N  Size: 8  Cpdbtype: D
        builder.Property(x => x.periodofin).HasColumnName("periodofin").HasColumnType("date").IsRequired();

        // Dbf mapping  Required: N  AllowNull: Y  Size: 500  Cpdbtype: C
        builder.Property(x => x.detalle).HasColumnName("detalle").HasColumnType("nvarchar(500)").IsRequired(false).HasMaxLength(500);

        // Dbf mapping  Required: N  AllowNull: Y  Size: 500  Cpdbtype: C
        builder.Property(x => x.observac).HasColumnName("observac").HasColumnType("nvarchar(500)").IsRequired(false).HasMaxLength(500);

        // Dbf mapping  Required: N  AllowNull: N
        builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();


        // Foreign keys
        builder.HasOne(a => a.articulo).WithMany(b => b.consservicios).HasForeignKey(c => c.servicioID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_consservicio_articulo");
        // contratocopID is the only optional key here. When a tracked contratocop is deleted, EF
        // sets the key to null on the charges it has loaded. The database does not cascade, so
        // unloaded charges still block the delete.
        builder.HasOne(a => a.contratocop).WithMany(b => b.consservicios).HasForeignKey(c => c.contratocopID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_consservicio_contratocop");
        // servicioID and empresaID are required, so an articulo or empresa cannot be deleted while
        // charges still point to it.
        builder.HasOne(a => a.empresa).WithMany(b => b.consservicios).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_consservicio_empresa");
    }
}
