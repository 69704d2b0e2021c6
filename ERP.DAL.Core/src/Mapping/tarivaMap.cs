/*
 * Maps the tariva entity onto the dbo.tariva table for Entity Framework Core. It sets exact SQL
 * Server column types and lengths, a three-character clustered key that the application must
 * supply, and a row-version concurrency token. It also configures ten relationships that do not
 * cascade deletes, and two unique indexes. All of it is declared inside Configure, so the rules
 * apply wherever EF Core builds the model with this configuration.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    /// <summary>
    /// Holds no state. Its only job is the Configure call that EF Core makes while building the
    /// model.
    /// </summary>
    public class tarivaMap : IEntityTypeConfiguration<tariva>
    {
        /// <summary>
        /// The key codigo is marked ValueGeneratedNever, so every insert must already carry its
        /// three-character code. EF Core will not create one.
        /// </summary>
        public void Configure(EntityTypeBuilder<tariva> builder)
        {
            // Table
            builder.ToTable("tariva", "dbo");

            // PK 
            builder.HasKey(x => new { x.codigo }).HasName("PK_tariva").IsClustered();

            // Properties
            builder.Property(x => x.codigo).HasColumnName(@"codigo").HasColumnType("nvarchar(3)").IsRequired().HasMaxLength(3).ValueGeneratedNever();
            builder.Property(x => x.nombre).HasColumnName(@"nombre").HasColumnType("nvarchar(60)").IsRequired().HasMaxLength(60);
            // numeric(5,2) keeps two decimals and three integer digits, so the largest storable
            // rate is 999.99. A value such as 19 is stored as 19.00.
            builder.Property(x => x.piva).HasColumnName(@"piva").HasColumnType("numeric(5,2)").IsRequired();
            // This and the other nullable nvarchar(15) account columns are foreign keys wired up
            // under Relationships. A null value means no account is linked for that use.
            builder.Property(x => x.ctaivaventaID).HasColumnName(@"ctaivaventaID").HasColumnType("nvarchar(15)").IsRequired(false).HasMaxLength(15);
            builder.Property(x => x.ctaivadevventaID).HasColumnName(@"ctaivadevventaID").HasColumnType("nvarchar(15)").IsRequired(false).HasMaxLength(15);
            builder.Property(x => x.ctaivacompraID).HasColumnName(@"ctaivacompraID").HasColumnType("nvarchar(15)").IsRequired(false).HasMaxLength(15);
            builder.Property(x => x.ctaivadevcompraID).HasColumnName(@"ctaivadevcompraID").HasColumnType("nvarchar(15)").IsRequired(false).HasMaxLength(15);
            // The database sets this 8-byte value on every insert and update. EF Core adds it to
            // the WHERE clause of its UPDATE and DELETE statements. If another writer changed the
            // row first, no row matches and SaveChanges throws DbUpdateConcurrencyException.
            builder.Property(x => x.versionfila).HasColumnName(@"versionfila").HasColumnType("timestamp(8)").IsRequired().IsFixedLength().HasMaxLength(8).IsRowVersion();
            builder.Property(x => x.creadopor).HasColumnName(@"creadopor").HasColumnType("nvarchar(25)").IsRequired(false).HasMaxLength(25);
            builder.Property(x => x.fcreo).HasColumnName(@"fcreo").HasColumnType("datetime").IsRequired(false);
            builder.Property(x => x.modifipor).HasColumnName(@"modifipor").HasColumnType("nvarchar(25)").IsRequired(false).HasMaxLength(25);
            builder.Property(x => x.fupdate).HasColumnName(@"fupdate").HasColumnType("datetime").IsRequired(false);
            // numeric(15,2) allows up to 13 integer digits plus two decimals.
            builder.Property(x => x.baseminima).HasColumnName(@"baseminima").HasColumnType("numeric(15,2)").IsRequired();
            // The unique index below covers letra alone, not letra with empresaID. A letter is
            // therefore unique across all companies in the table.
            builder.Property(x => x.letra).HasColumnName(@"letra").HasColumnType("nvarchar(1)").IsRequired(false).HasMaxLength(1);
            builder.Property(x => x.ctaivaconsumoID).HasColumnName(@"ctaivaconsumoID").HasColumnType("nvarchar(15)").IsRequired(false).HasMaxLength(15);
            builder.Property(x => x.esinc).HasColumnName(@"esinc").HasColumnType("bit").IsRequired();
            // This is a required int, so every row belongs to exactly one empresa. It is also the
            // leading column of the composite unique index.
            builder.Property(x => x.empresaID).HasColumnName(@"empresaID").HasColumnType("int").IsRequired();
            builder.Property(x => x.clase).HasColumnName(@"clase").HasColumnType("nvarchar(50)").IsRequired().HasMaxLength(50);
            builder.Property(x => x.priodidad).HasColumnName(@"priodidad").HasColumnType("int").IsRequired();
            builder.Property(x => x.orden).HasColumnName(@"orden").HasColumnType("int").IsRequired();
            builder.Property(x => x.aplica_envio).HasColumnName(@"aplica_envio").HasColumnType("bit").IsRequired();
            builder.Property(x => x.paisID).HasColumnName(@"paisID").HasColumnType("nvarchar(10)").IsRequired().HasMaxLength(10);
            builder.Property(x => x.estado_provincia_dpto).HasColumnName(@"estado_provincia_dpto").HasColumnType("nvarchar(10)").IsRequired(false).HasMaxLength(10);
            builder.Property(x => x.compuesto).HasColumnName(@"compuesto").HasColumnType("bit").IsRequired();
            builder.Property(x => x.codigo_externo).HasColumnName(@"codigo_externo").HasColumnType("nvarchar(10)").IsRequired(false).HasMaxLength(10);
            builder.Property(x => x.ctaivaasumidoID).HasColumnName(@"ctaivaasumidoID").HasColumnType("nvarchar(15)").IsRequired(false).HasMaxLength(15);
            // This is nullable, so a row may have no linked tax. When it is set, the composite
            // index allows only one row per company for the same value.
            builder.Property(x => x.impuestoID).HasColumnName(@"impuestoID").HasColumnType("int").IsRequired(false);
            // nvarchar(max) has no HasMaxLength, so EF Core enforces no length limit here.
            builder.Property(x => x.datosextra).HasColumnName(@"datosextra").HasColumnType("nvarchar(max)").IsRequired(false);
            builder.Property(x => x.ctagastoivaconsumoID).HasColumnName(@"ctagastoivaconsumoID").HasColumnType("nvarchar(15)").IsRequired(false).HasMaxLength(15);
            builder.Property(x => x.ctaivaredencionID).HasColumnName(@"ctaivaredencionID").HasColumnType("nvarchar(15)").IsRequired(false).HasMaxLength(15);
            builder.Property(x => x.activo).HasColumnName(@"activo").HasColumnType("bit").IsRequired();

            // Relationships
            builder.HasOne(a => a.ctagastoivaconsumo).WithMany(b => b.tarivas_ctagastoivaconsumoID).HasForeignKey(c => c.ctagastoivaconsumoID).HasConstraintName("FK_tariva_ctagastoivaconsumo").OnDelete(DeleteBehavior.ClientSetNull);
            // ClientSetNull leaves the database constraint without a cascade. When a tracked
            // principal is deleted, EF Core nulls the foreign key on tracked dependents only. Rows
            // that are not loaded still reference the principal, and the database rejects the
            // delete.
            builder.HasOne(a => a.ctaivaasumido).WithMany(b => b.tarivas_ctaivaasumidoID).HasForeignKey(c => c.ctaivaasumidoID).HasConstraintName("FK_tariva_ctaivaasumidoID").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.ctaivaredencion).WithMany(b => b.tarivas_ctaivaredencionID).HasForeignKey(c => c.ctaivaredencionID).HasConstraintName("FK_tariva_ctaivaredencion").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.cuentaIvaCompra).WithMany(b => b.tarivas_ctaivacompraID).HasForeignKey(c => c.ctaivacompraID).HasConstraintName("FK_tariva_ctaivacompraID").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.cuentaIvaConsumo).WithMany(b => b.tarivas_ctaivaconsumoID).HasForeignKey(c => c.ctaivaconsumoID).HasConstraintName("FK_tariva_ctaivaconsumoID").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.cuentaIvadevCompra).WithMany(b => b.tarivas_ctaivadevcompraID).HasForeignKey(c => c.ctaivadevcompraID).HasConstraintName("FK_tariva_ctaivadevcompraID").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.cuentaIvadevVenta).WithMany(b => b.tarivas_ctaivadevventaID).HasForeignKey(c => c.ctaivadevventaID).HasConstraintName("FK_tariva_ctaivadevventaID").OnDelete(DeleteBehavior.ClientSetNull);
            // Each account foreign key pairs with its own collection on the principal. Several
            // columns of one row can therefore point at the same account without their navigations
            // colliding.
            builder.HasOne(a => a.cuentaIvaVenta).WithMany(b => b.tarivas_ctaivaventaID).HasForeignKey(c => c.ctaivaventaID).HasConstraintName("FK_tariva_ctaivaventaID").OnDelete(DeleteBehavior.ClientSetNull);
            // empresaID cannot be null, so the delete behaviour cannot clear it. Deleting an
            // empresa that still has tariva rows fails instead of detaching them.
            builder.HasOne(a => a.empresa).WithMany(b => b.tarivas).HasForeignKey(c => c.empresaID).HasConstraintName("FK_tariva_empresa").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.imptoimpuesto).WithMany(b => b.tarivas).HasForeignKey(c => c.impuestoID).HasConstraintName("FK_tariva_imptoimpuesto").OnDelete(DeleteBehavior.ClientSetNull);

            // Indexes
            builder.HasIndex(x => x.letra).HasName("IX_tariva_letra").IsUnique();
            // A company can hold at most one row per impuestoID. For example, two rows with
            // empresaID 1 and impuestoID 7 violate IXU_tariva_impuestoID.
            builder.HasIndex(x => new { x.empresaID, x.impuestoID }).HasName("IXU_tariva_impuestoID").IsUnique();
        }
    }
}
