/*
 * Maps the regla entity onto the dbo.regla table for Entity Framework Core. It sets the primary
 * key, each column's SQL type, nullability and length, the foreign keys to a dozen related
 * entities, and a unique index on nombre. The model builder calls Configure once when this
 * configuration is applied, and the result defines both queries and the generated schema. No state
 * is kept between calls.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ERP.Entities;




namespace ERP.DAL.Core.Mapping
{
    /// <summary>
    /// Must be registered with the model builder for any of these settings to take effect;
    /// otherwise EF Core falls back to its conventions.
    /// </summary>
    public class reglaMap : IEntityTypeConfiguration<regla>
    {
        public void Configure(EntityTypeBuilder<regla> builder)
        {
            builder.ToTable("regla", "dbo");
            // The key gets a fixed constraint name and is stored as the clustered index, so rows
            // are physically ordered by id.
            builder.HasKey(x => x.id).HasName("PK_regla").IsClustered();

            // The identity column starts at 1 and steps by 1, so the first rows get 1, 2, 3.
            // Because the value is generated on add, EF Core leaves id out of INSERT statements
            // and reads it back afterwards.
            builder.Property(x => x.id).HasColumnName(@"id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(1, 1);
            // This column is non-nullable and is the foreign key to gruporegla configured below,
            // so every rule must name a group.
            builder.Property(x => x.gruporeglaID).HasColumnName(@"gruporeglaID").HasColumnType("int").IsRequired();
            // The length of 100 is set both in the column type and through HasMaxLength, so the
            // schema and EF Core's metadata agree. The column may be null, yet it carries the
            // unique index at the end of Configure.
            builder.Property(x => x.nombre).HasColumnName(@"nombre").HasColumnType("nvarchar(100)").IsRequired(false).HasMaxLength(100);
            // numeric(8,2) keeps 8 digits in total, 2 of them after the point, so the largest
            // magnitude it can hold is 999999.99.
            builder.Property(x => x.porcentaje).HasColumnName(@"porcentaje").HasColumnType("numeric(8,2)").IsRequired(false);
            builder.Property(x => x.formula).HasColumnName(@"formula").HasColumnType("nvarchar(max)").IsRequired(false);
            builder.Property(x => x.prioridad).HasColumnName(@"prioridad").HasColumnType("int").IsRequired(false);
            // These bit columns are required, so they cannot hold null in the database.
            builder.Property(x => x.activa).HasColumnName(@"activa").HasColumnType("bit").IsRequired();
            builder.Property(x => x.acumulable).HasColumnName(@"acumulable").HasColumnType("bit").IsRequired();
            builder.Property(x => x.cumpleanoscli).HasColumnName(@"cumpleanoscli").HasColumnType("bit").IsRequired();
            // The nullable string columns from here through fpagoID are foreign keys configured
            // below; null means the rule has no link to that entity.
            builder.Property(x => x.proveedorID).HasColumnName(@"proveedorID").HasColumnType("nvarchar(20)").IsRequired(false).HasMaxLength(20);
            builder.Property(x => x.clienteID).HasColumnName(@"clienteID").HasColumnType("nvarchar(20)").IsRequired(false).HasMaxLength(20);
            builder.Property(x => x.vendedorID).HasColumnName(@"vendedorID").HasColumnType("nvarchar(20)").IsRequired(false).HasMaxLength(20);
            builder.Property(x => x.grupoterID).HasColumnName(@"grupoterID").HasColumnType("nvarchar(8)").IsRequired(false).HasMaxLength(8);
            builder.Property(x => x.tipodocID).HasColumnName(@"tipodocID").HasColumnType("nvarchar(4)").IsRequired(false).HasMaxLength(4);
            builder.Property(x => x.tipodocgrupoID).HasColumnName(@"tipodocgrupoID").HasColumnType("nvarchar(6)").IsRequired(false).HasMaxLength(6);
            builder.Property(x => x.fpagoID).HasColumnName(@"fpagoID").HasColumnType("nvarchar(3)").IsRequired(false).HasMaxLength(3);
            // A date column stores no time of day, and the time columns below store no date, so
            // the date range and the hour range are kept apart.
            builder.Property(x => x.fechadesde).HasColumnName(@"fechadesde").HasColumnType("date").IsRequired(false);
            builder.Property(x => x.fechahasta).HasColumnName(@"fechahasta").HasColumnType("date").IsRequired(false);
            builder.Property(x => x.horadesde).HasColumnName(@"horadesde").HasColumnType("time").IsRequired(false);
            builder.Property(x => x.horahasta).HasColumnName(@"horahasta").HasColumnType("time").IsRequired(false);
            builder.Property(x => x.fdescripcion).HasColumnName(@"fdescripcion").HasColumnType("nvarchar(max)").IsRequired(false);
            builder.Property(x => x.grupovendID).HasColumnName(@"grupovendID").HasColumnType("nvarchar(8)").IsRequired(false).HasMaxLength(8);
            // Seven required bit columns, one set for each of lun through dom.
            builder.Property(x => x.lun).HasColumnName(@"lun").HasColumnType("bit").IsRequired();
            builder.Property(x => x.mar).HasColumnName(@"mar").HasColumnType("bit").IsRequired();
            builder.Property(x => x.mie).HasColumnName(@"mie").HasColumnType("bit").IsRequired();
            builder.Property(x => x.jue).HasColumnName(@"jue").HasColumnType("bit").IsRequired();
            builder.Property(x => x.vie).HasColumnName(@"vie").HasColumnType("bit").IsRequired();
            builder.Property(x => x.sab).HasColumnName(@"sab").HasColumnType("bit").IsRequired();
            builder.Property(x => x.dom).HasColumnName(@"dom").HasColumnType("bit").IsRequired();
            builder.Property(x => x.zonaID).HasColumnName(@"zonaID").HasColumnType("nvarchar(3)").IsRequired(false).HasMaxLength(3);
            builder.Property(x => x.recuentometa).HasColumnName(@"recuentometa").HasColumnType("int").IsRequired();
            builder.Property(x => x.alias).HasColumnName(@"alias").HasColumnType("nvarchar(10)").IsRequired(false).HasMaxLength(10);
            // This column is non-nullable and is the foreign key to empresa, so every rule must
            // belong to one.
            builder.Property(x => x.empresaID).HasColumnName(@"empresaID").HasColumnType("int").IsRequired();
            builder.Property(x => x.niveldetalle).HasColumnName(@"niveldetalle").HasColumnType("int").IsRequired(false);
            builder.Property(x => x.tertransferID).HasColumnName(@"tertransferID").HasColumnType("nvarchar(20)").IsRequired(false).HasMaxLength(20);
                        // With ClientSetNull, deleting a tracked principal makes EF Core null the
                        // foreign key on tracked regla rows, and the database constraint gets no
                        // cascade. The suffixed collection names tell apart the inverse
                        // navigations on the principal types. empresaID and gruporeglaID are
                        // non-nullable, so they cannot be cleared this way.
                        builder.HasOne(a => a.cliente).WithMany(b => b.reglas_clienteID).HasForeignKey(c => c.clienteID).HasConstraintName("FK_regla_cliente").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.empresa).WithMany(b => b.reglas).HasForeignKey(c => c.empresaID).HasConstraintName("FK_regla_empresa").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.fpago).WithMany(b => b.reglas).HasForeignKey(c => c.fpagoID).HasConstraintName("FK_regla_fpago").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.gruporegla).WithMany(b => b.reglas).HasForeignKey(c => c.gruporeglaID).HasConstraintName("FK_regla_gruporegla").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.grupoter).WithMany(b => b.reglas_grupoterID).HasForeignKey(c => c.grupoterID).HasConstraintName("FK_regla_grupoter").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.grupovendedor).WithMany(b => b.reglas_grupovendID).HasForeignKey(c => c.grupovendID).HasConstraintName("FK_regla_grupovendedor").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.proveedor).WithMany(b => b.reglas_proveedorID).HasForeignKey(c => c.proveedorID).HasConstraintName("FK_regla_proveedor").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.tertransfer).WithMany(b => b.reglas_tertransferID).HasForeignKey(c => c.tertransferID).HasConstraintName("FK_regla_tertransfer").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.tipodoc).WithMany(b => b.reglas).HasForeignKey(c => c.tipodocID).HasConstraintName("FK_regla_tipodoc").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.tipodocgrupo).WithMany(b => b.reglas).HasForeignKey(c => c.tipodocgrupoID).HasConstraintName("FK_regla_tipodocgrupo").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.vendedor).WithMany(b => b.reglas_vendedorID).HasForeignKey(c => c.vendedorID).HasConstraintName("FK_regla_vendedor").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.zona).WithMany(b => b.reglas).HasForeignKey(c => c.zonaID).HasConstraintName("FK_regla_zona").OnDelete(DeleteBehavior.ClientSetNull);

            // The unique index is named IX_nombre. Saving a second rule with a nombre that already
            // exists fails at the database.
            builder.HasIndex(x => x.nombre).HasName("IX_nombre").IsUnique();
        }
    }
}
