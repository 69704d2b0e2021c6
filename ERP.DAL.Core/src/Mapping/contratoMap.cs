/*
 * Entity Framework Core calls Configure while it builds its model, and the builder calls here map
 * the contrato entity onto the table contrato in schema th. They set the clustered identity key,
 * the SQL type, length and nullability of each column, ten foreign-key relationships, and a unique
 * index on numcontrato. The builder collects settings rather than running them in order, so the
 * table name can come last and still apply to every setting above it. Nothing here runs per query;
 * the resulting model drives queries, change tracking and migrations.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;
namespace ERP.DAL.Core.Mapping
{
    /// <summary>
    /// Holds no state of its own, so the same configuration can be applied to any model that
    /// includes contrato.
    /// </summary>
    public class contratoMap : IEntityTypeConfiguration<contrato>
    {
        /// <summary>
        /// The key is id, an int identity column that the database fills on insert, so new entities
        /// should leave id at its default. The key is clustered under the name PK_contrato, so rows
        /// are stored in id order.
        /// </summary>
        public void Configure(EntityTypeBuilder<contrato> builder)
        {
            // Primary Key
            builder.HasKey(x => x.id).HasName("PK_contrato").IsClustered();

            // Properties
            builder.Property(x => x.id)
                .HasColumnName(@"id")
                .HasColumnType("int")
                .IsRequired()
                .ValueGeneratedOnAdd()
                .UseIdentityColumn();
            // This is a required key for the tercero1 relationship further down. HasMaxLength(20)
            // matches nvarchar(20), so the model's length facet and the real column agree.
            builder.Property(x => x.terceroID)
                .HasColumnName(@"terceroID")
                .HasColumnType("nvarchar(20)")
                .IsRequired()
                .HasMaxLength(20);
            // The unique IX_numcontrato index further down makes the database reject a second row
            // with the same value, so inserting a duplicate fails at SaveChanges.
            builder.Property(x => x.numcontrato)
                .HasColumnName(@"numcontrato")
                .HasColumnType("nvarchar(30)")
                .IsRequired()
                .HasMaxLength(30);
            // This is a required three-character key into nomina and cannot be null.
            builder.Property(x => x.nominaID)
                .HasColumnName(@"nominaID")
                .HasColumnType("nvarchar(3)")
                .IsRequired()
                .HasMaxLength(3);
            builder.Property(x => x.estado)
                .HasColumnName(@"estado")
                .HasColumnType("nvarchar(1)")
                .IsRequired()
                .HasMaxLength(1);
            builder.Property(x => x.tipocontrato)
                .HasColumnName(@"tipocontrato")
                .HasColumnType("nvarchar(2)")
                .IsRequired()
                .HasMaxLength(2);
            builder.Property(x => x.tipoliquidacion)
                .HasColumnName(@"tipoliquidacion")
                .HasColumnType("nvarchar(1)")
                .IsRequired()
                .HasMaxLength(1);
            // The SQL date type has no time part, so a DateTime saved here loses its hours and
            // minutes; 2024-03-01 14:30 reads back as 2024-03-01 00:00.
            builder.Property(x => x.fechaini)
                .HasColumnName(@"fechaini")
                .HasColumnType("date")
                .IsRequired();
            // Like fechaini, this is required and stored as date only.
            builder.Property(x => x.fechafin)
                .HasColumnName(@"fechafin")
                .HasColumnType("date")
                .IsRequired();
            builder.Property(x => x.tipovinculacion)
                .HasColumnName(@"tipovinculacion")
                .HasColumnType("nvarchar(1)")
                .IsRequired(false)
                .HasMaxLength(1);
            // This is an optional key; when it is null the contract has no related cargo row.
            builder.Property(x => x.cargoID)
                .HasColumnName(@"cargoID")
                .HasColumnType("nvarchar(3)")
                .IsRequired(false)
                .HasMaxLength(3);
            // numeric(12,2) keeps two decimals and ten digits before the point, so the largest
            // value it can hold is 9999999999.99.
            builder.Property(x => x.sueldobasico)
                .HasColumnName(@"sueldobasico")
                .HasColumnType("numeric(12,2)")
                .IsRequired();
            builder.Property(x => x.sueldointegral)
                .HasColumnName(@"sueldointegral")
                .HasColumnType("numeric(12,2)")
                .IsRequired();
            builder.Property(x => x.bancoID)
                .HasColumnName(@"bancoID")
                .HasColumnType("nvarchar(20)")
                .IsRequired(false)
                .HasMaxLength(20);
            builder.Property(x => x.tipocuenta)
                .HasColumnName(@"tipocuenta")
                .HasColumnType("nvarchar(1)")
                .IsRequired(false)
                .HasMaxLength(1);
            builder.Property(x => x.cuentabancaria)
                .HasColumnName(@"cuentabancaria")
                .HasColumnType("nvarchar(16)")
                .IsRequired(false)
                .HasMaxLength(16);
            builder.Property(x => x.propiedadcuenta)
                .HasColumnName(@"propiedadcuenta")
                .HasColumnType("nvarchar(1)")
                .IsRequired(false)
                .HasMaxLength(1);
            builder.Property(x => x.ccostoID)
                .HasColumnName(@"ccostoID")
                .HasColumnType("nvarchar(6)")
                .IsRequired(false)
                .HasMaxLength(6);
            builder.Property(x => x.ciudadID)
                .HasColumnName(@"ciudadID")
                .HasColumnType("nvarchar(8)")
                .IsRequired(false)
                .HasMaxLength(8);
            builder.Property(x => x.motivoretiro)
                .HasColumnName(@"motivoretiro")
                .HasColumnType("nvarchar(1)")
                .IsRequired(false)
                .HasMaxLength(1);
            // This nullable int separates "not set" (null) from an explicit zero.
            builder.Property(x => x.tiempoprueba)
                .HasColumnName(@"tiempoprueba")
                .HasColumnType("int")
                .IsRequired(false);
            // A nullable bit has three states: true, false and null.
            builder.Property(x => x.incluyesabado)
                .HasColumnName(@"incluyesabado")
                .HasColumnType("bit")
                .IsRequired(false);
            builder.Property(x => x.nroactoadm)
                .HasColumnName(@"nroactoadm")
                .HasColumnType("nvarchar(20)")
                .IsRequired(false)
                .HasMaxLength(20);
            builder.Property(x => x.fvacacionpagas)
                .HasColumnName(@"fvacacionpagas")
                .HasColumnType("date")
                .IsRequired(false);
            builder.Property(x => x.riesgoID)
                .HasColumnName(@"riesgoID")
                .HasColumnType("nvarchar(1)")
                .IsRequired(false)
                .HasMaxLength(1);
            builder.Property(x => x.diasparavaca)
                .HasColumnName(@"diasparavaca")
                .HasColumnType("int")
                .IsRequired(false);
            builder.Property(x => x.diasvaca)
                .HasColumnName(@"diasvaca")
                .HasColumnType("int")
                .IsRequired(false);
            builder.Property(x => x.diashabiles)
                .HasColumnName(@"diashabiles")
                .HasColumnType("bit")
                .IsRequired(false);
            // Unlike sueldobasico and sueldointegral, this salary column may be null.
            builder.Property(x => x.sueldovariable)
                .HasColumnName(@"sueldovariable")
                .HasColumnType("numeric(12,2)")
                .IsRequired(false);
            // This is a required int key for the areadatos relationship, so every contract must
            // point at an areadatos row.
            builder.Property(x => x.areadatosID)
                .HasColumnName(@"areadatosID")
                .HasColumnType("int")
                .IsRequired();
            builder.Property(x => x.empresaID)
                .HasColumnName(@"empresaID")
                .HasColumnType("int")
                .IsRequired();
            builder.Property(x => x.prorrogac)
                .HasColumnName(@"prorrogac")
                .HasColumnType("nvarchar(250)")
                .IsRequired(false)
                .HasMaxLength(250);
            // numeric(15,4) keeps four decimals and eleven digits before the point, so the largest
            // value it can hold is 99999999999.9999.
            builder.Property(x => x.salfacprest)
                .HasColumnName(@"salfacprest")
                .HasColumnType("numeric(15,4)")
                .IsRequired(false);
            builder.Property(x => x.altoriesgodepension)
                .HasColumnName(@"altoriesgodepension")
                .HasColumnType("bit")
                .IsRequired();
            // This is a required plain int with no relationship configured, so the database does
            // not check its values against another table.
            builder.Property(x => x.mediopago)
                .HasColumnName(@"mediopago")
                .HasColumnType("int")
                .IsRequired();
            // This is required, while the related subtipocotizante below may be null.
            builder.Property(x => x.tipocotizante)
                .HasColumnName(@"tipocotizante")
                .HasColumnType("nvarchar(3)")
                .IsRequired()
                .HasMaxLength(3);
            builder.Property(x => x.subtipocotizante)
                .HasColumnName(@"subtipocotizante")
                .HasColumnType("nvarchar(3)")
                .IsRequired(false)
                .HasMaxLength(3);
            builder.Property(x => x.ffinindemnizacion)
                .HasColumnName(@"ffinindemnizacion")
                .HasColumnType("date")
                .IsRequired(false);
            builder.Property(x => x.tiempolaboral_personalizadoID)
                .HasColumnName(@"tiempolaboral_personalizadoID")
                .HasColumnType("int")
                .IsRequired(false);

            // Relationships
            builder.HasOne(a => a.areadatos)
                .WithMany(b => b.contratos)
                .HasForeignKey(c => c.areadatosID)
                .HasConstraintName("FK_contrato_areadatos")
                .OnDelete(DeleteBehavior.ClientSetNull);
            // Every relationship here uses ClientSetNull. If a principal is deleted, EF nulls the
            // foreign key only on dependent contracts it is tracking. The constraint in the
            // database has no delete action, so deleting a principal row that untracked contracts
            // still reference is rejected.
            builder.HasOne(a => a.cargo)
                .WithMany(b => b.contratos)
                .HasForeignKey(c => c.cargoID)
                .HasConstraintName("FK_contrato_cargo")
                .OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.ccosto)
                .WithMany(b => b.contratos)
                .HasForeignKey(c => c.ccostoID)
                .HasConstraintName("FK_contrato_ccosto")
                .OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.ciudad)
                .WithMany(b => b.contratos)
                .HasForeignKey(c => c.ciudadID)
                .HasConstraintName("FK_contrato_ciudad")
                .OnDelete(DeleteBehavior.ClientSetNull);
            // empresaID is required and cannot be null. So if contracts are tracked when their
            // empresa is deleted, EF cannot null their key and SaveChanges fails instead of
            // leaving them orphaned. The same holds for areadatos, nomina and tercero1.
            builder.HasOne(a => a.empresa)
                .WithMany(b => b.contratos)
                .HasForeignKey(c => c.empresaID)
                .HasConstraintName("FK_contrato_empresa")
                .OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.nomina)
                .WithMany(b => b.contratos)
                .HasForeignKey(c => c.nominaID)
                .HasConstraintName("FK_contrato_nomina")
                .OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.riesgo)
                .WithMany(b => b.contratos)
                .HasForeignKey(c => c.riesgoID)
                .HasConstraintName("FK_contrato_riesgo")
                .OnDelete(DeleteBehavior.ClientSetNull);
            // The inverse collection is named contratos_terceroID rather than contratos. This
            // keeps the relationship separate from tercerobanco, whose inverse is
            // contratos_bancoID, so each key keeps its own navigation pair.
            builder.HasOne(a => a.tercero1)
                .WithMany(b => b.contratos_terceroID)
                .HasForeignKey(c => c.terceroID)
                .HasConstraintName("FK_contrato_tercero")
                .OnDelete(DeleteBehavior.ClientSetNull);
            // bancoID is optional, so deleting the tercerobanco principal sets it to null on
            // tracked contracts.
            builder.HasOne(a => a.tercerobanco)
                .WithMany(b => b.contratos_bancoID)
                .HasForeignKey(c => c.bancoID)
                .HasConstraintName("FK_contrato_banco")
                .OnDelete(DeleteBehavior.ClientSetNull);
            // The key is a nullable int, so this is an optional relationship. A contract with a
            // null key has no custom labour-time row.
            builder.HasOne(a => a.tiempolaboral_personalizado)
                .WithMany(b => b.contratos)
                .HasForeignKey(c => c.tiempolaboral_personalizadoID)
                .HasConstraintName("FK_contrato_tiempolaboral_personalizado")
                .OnDelete(DeleteBehavior.ClientSetNull);

            // Indexes
            builder.HasIndex(x => x.numcontrato)
                .HasName("IX_numcontrato")
                .IsUnique();

            // Table & Column Mappings
            builder.ToTable("contrato", "th");
        }
    }
}
