/*
 * Maps the planientrega entity onto dbo.planientrega for Entity Framework Core. It fixes each
 * column's SQL type, length and nullability, and wires foreign keys to tercero, ciudad, empresa
 * and vehiculo. Configure runs while EF builds the model, not on each query. Properties without
 * IsRequired take their nullability from the entity's property types.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping;

public class planientregaMap : IEntityTypeConfiguration<planientrega>
{
    public void Configure(EntityTypeBuilder<planientrega> builder)
    {
        builder.ToTable("planientrega", "dbo");
        // The identity key is also the clustered index, so rows are physically ordered by id.
        builder.HasKey(x => x.id).IsClustered().HasName("PK_planientrega");
        // map
        builder.Property(x => x.id).HasColumnType("int").HasColumnName("id").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn();
        // tipo holds at most one character, and HasMaxLength repeats that length so EF's
        // parameters and validation match the column.
        builder.Property(x => x.tipo).HasColumnType("nvarchar(1)").HasColumnName("tipo").IsRequired().HasMaxLength(1);
        builder.Property(x => x.fecha).HasColumnType("datetime").HasColumnName("fecha").IsRequired();
        builder.Property(x => x.fechalegaliza).HasColumnType("datetime").HasColumnName("fechalegaliza");
        builder.Property(x => x.vehiculoID).HasColumnType("int").HasColumnName("vehiculoID").IsRequired();
        builder.Property(x => x.transportaID).HasColumnType("nvarchar(20)").HasColumnName("transportaID").IsRequired().HasMaxLength(20);
        builder.Property(x => x.auxalmacenID).HasColumnType("nvarchar(20)").HasColumnName("auxalmacenID").HasMaxLength(20);
        builder.Property(x => x.numfacturas).HasColumnType("int").HasColumnName("numfacturas").IsRequired();
        builder.Property(x => x.ncajastotal).HasColumnType("int").HasColumnName("ncajastotal").IsRequired();
        // decimal(12,2) allows ten integer digits, so totals go up to 9,999,999,999.99, while
        // pesofacturas keeps three decimals, up to 999,999,999,999.999.
        builder.Property(x => x.vrtotalfacturas).HasColumnType("decimal(12,2)").HasColumnName("vrtotalfacturas").IsRequired();
        builder.Property(x => x.pesofacturas).HasColumnType("decimal(15,3)").HasColumnName("pesofacturas").IsRequired();
        builder.Property(x => x.estado).HasColumnType("nvarchar(20)").HasColumnName("estado").IsRequired().HasMaxLength(20);
        builder.Property(x => x.numexterno).HasColumnType("nvarchar(20)").HasColumnName("numexterno").HasMaxLength(20);
        builder.Property(x => x.creadopor).HasColumnType("nvarchar(25)").HasColumnName("creadopor").HasMaxLength(25);
        builder.Property(x => x.fechacreacion).HasColumnType("datetime").HasColumnName("fechacreacion");
        builder.Property(x => x.modifipor).HasColumnType("nvarchar(25)").HasColumnName("modifipor").HasMaxLength(25);
        builder.Property(x => x.fechamodifi).HasColumnType("datetime").HasColumnName("fechamodifi");
        builder.Property(x => x.empresaID).HasColumnType("int").HasColumnName("empresaID").IsRequired();
        // The three service flags are non-null bits, so every row must store true or false for
        // each.
        builder.Property(x => x.usaserviciopaqueteo).HasColumnType("bit").HasColumnName("usaserviciopaqueteo").IsRequired();
        builder.Property(x => x.usaserviciomensajeria).HasColumnType("bit").HasColumnName("usaserviciomensajeria").IsRequired();
        builder.Property(x => x.usaserviciovalores).HasColumnType("bit").HasColumnName("usaserviciovalores").IsRequired();
        builder.Property(x => x.ciudadorigenID).HasColumnType("nvarchar(8)").HasColumnName("ciudadorigenID").HasMaxLength(8);
        // Unlike ciudadorigenID, this destination list is a free-text column with no foreign key,
        // so the database checks none of its contents.
        builder.Property(x => x.ciudaddestinoIds).HasColumnType("nvarchar(max)").HasColumnName("ciudaddestinoIds");
        // associations
        builder
            .HasOne<tercero>(a => a.auxalmacen)
            .WithMany(b => b.planientregas_auxalmacenID)
            .HasForeignKey(c => c.auxalmacenID)
            .OnDelete(DeleteBehavior.ClientSetNull)
            .HasConstraintName("FK_planientrega_terceroauxiliar");
        // ClientSetNull gives the constraint no database action. When a principal is deleted, EF
        // nulls the key only on tracked dependents, and dependent rows that are not loaded make
        // the database refuse the delete.
        builder
            .HasOne<ciudad>(a => a.ciudad)
            .WithMany(b => b.planientregas)
            .HasForeignKey(c => c.ciudadorigenID)
            .OnDelete(DeleteBehavior.ClientSetNull)
            .HasConstraintName("FK_planientrega_ciudadorigen");
        builder
            .HasOne<empresa>(a => a.empresa)
            .WithMany(b => b.planientregas)
            .HasForeignKey(c => c.empresaID)
            .OnDelete(DeleteBehavior.ClientSetNull)
            .HasConstraintName("FK_planientrega_empresa");
        // tercero is referenced twice, so each link needs its own inverse collection on tercero to
        // keep auxalmacenID and transportaID as two separate relationships.
        builder
            .HasOne<tercero>(a => a.transportador)
            .WithMany(b => b.planientregas_transportaID)
            .HasForeignKey(c => c.transportaID)
            .OnDelete(DeleteBehavior.ClientSetNull)
            .HasConstraintName("FK_planientrega_tercerotransporta");
        // vehiculoID, transportaID and empresaID are required, so each row must point at an
        // existing vehicle, carrier and company, while ciudadorigenID and auxalmacenID may be
        // null.
        builder
            .HasOne<vehiculo>(a => a.vehiculo)
            .WithMany(b => b.planientregas)
            .HasForeignKey(c => c.vehiculoID)
            .OnDelete(DeleteBehavior.ClientSetNull)
            .HasConstraintName("FK_planientrega_vehiculo");
    }
}
