/*
 * Maps the vehiculo entity onto the SQL Server table dbo.vehiculo through EF Core's fluent API,
 * and EF Core calls Configure while it builds the model. It fixes each column's name and type, a
 * clustered identity key, and three foreign-key relationships to empresa, tercero and
 * tipovehiculo. It also puts a unique index on placa, so migrations and runtime queries share
 * these rules.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    public class vehiculoMap : IEntityTypeConfiguration<vehiculo>
    {
        public void Configure(EntityTypeBuilder<vehiculo> builder)
        {
            // The primary key constraint is named PK_vehiculo and clustered, so rows are stored in
            // id order.
            builder.ToTable("vehiculo", "dbo")
                    .HasKey(x => x.id)
                    .HasName("PK_vehiculo")
                    .IsClustered();
            // The database assigns id, starting at 1 and stepping by 1; EF Core leaves it unset on
            // insert and reads the generated value back.
            builder.Property(x => x.id)
                    .HasColumnName("id")
                    .HasColumnType("int")
                    .IsRequired()
                    .UseIdentityColumn(1, 1)
                    .ValueGeneratedOnAdd();
            // Column type and max length both say 15, so the model metadata agrees with the
            // column; placa cannot be null.
            builder.Property(x => x.placa)
                    .HasColumnName("placa")
                    .HasColumnType("nvarchar(15)")
                    .IsRequired()
                    .HasMaxLength(15)
                    ;
            builder.Property(x => x.tipovehiculoID)
                    .HasColumnName("tipovehiculoID")
                    .HasColumnType("int")
                    .IsRequired()
                    ;
            // transportaID is the one nullable foreign key here, so a vehicle may have no tercero.
            builder.Property(x => x.transportaID)
                    .HasColumnName("transportaID")
                    .HasColumnType("nvarchar(20)")
                    .IsRequired(false)
                    .HasMaxLength(20)
                    ;
            builder.Property(x => x.capacicarga)
                    .HasColumnName("capacicarga")
                    .HasColumnType("int")
                    .IsRequired()
                    ;
            builder.Property(x => x.pesovacio)
                    .HasColumnName("pesovacio")
                    .HasColumnType("int")
                    .IsRequired()
                    ;
            builder.Property(x => x.pesomaxbascu)
                    .HasColumnName("pesomaxbascu")
                    .HasColumnType("int")
                    .IsRequired()
                    ;
            builder.Property(x => x.capacargabascu)
                    .HasColumnName("capacargabascu")
                    .HasColumnType("int")
                    .IsRequired()
                    ;
            builder.Property(x => x.empresaID)
                    .HasColumnName("empresaID")
                    .HasColumnType("int")
                    .IsRequired()
                    ;
            // With ClientSetNull the constraint itself has no cascade, so the database rejects
            // deleting an empresa that still has vehicle rows.
            builder.HasOne(a => a.empresa)
                    .WithMany(b => b.vehiculos)
                    .HasForeignKey(c => c.empresaID)
                    .HasConstraintName("FK_vehiculo_empresa")
                    .OnDelete(DeleteBehavior.ClientSetNull);
            // When a tracked tercero is deleted, EF Core sets transportaID to null on the vehicles
            // it has loaded for that tercero.
            builder.HasOne(a => a.tercero)
                    .WithMany(b => b.vehiculos)
                    .HasForeignKey(c => c.transportaID)
                    .HasConstraintName("FK_vehiculo_tercerotransporta")
                    .OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.tipovehiculo)
                    .WithMany(b => b.vehiculos)
                    .HasForeignKey(c => c.tipovehiculoID)
                    .HasConstraintName("FK_vehiculo_tipovehiculo")
                    .OnDelete(DeleteBehavior.ClientSetNull);
            // Each placa may appear in only one row, so saving a duplicate plate fails in
            // SaveChanges with a database error.
            builder.HasIndex(x => x.placa)
                    .HasName("IX_placa")
                    .IsUnique();
        }
    }
}
