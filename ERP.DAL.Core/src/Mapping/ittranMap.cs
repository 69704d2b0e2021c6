/*
 * Describes for EF Core how the ittran entity maps to table dbo.ittran: an identity key, scalar
 * columns with fixed SQL types and lengths, and nine many-to-one links to other entities. EF Core
 * calls Configure while building its model. Each HasOne block pairs a navigation on ittran with a
 * collection on the other side and a foreign key column configured above it. Every link uses
 * ClientSetNull, so the database constraint itself does not cascade deletes.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    using ERP.Entities;

    public class ittranMap : IEntityTypeConfiguration<ittran>
    {
        public void Configure(EntityTypeBuilder<ittran> builder)
        {
            builder.ToTable("ittran", "dbo");

            builder
                .HasKey(x => x.id)
                .HasName("PK_ittran")
                .IsClustered();

            // The database assigns id from seed 1 in steps of 1 (first row 1, then 2) and EF reads
            // it back after the insert, so leave it unset on new entities.
            builder.Property(x => x.id)
                .HasColumnName("id")
                .HasColumnType("int")
                .IsRequired()
                .UseIdentityColumn(1, 1)
                .ValueGeneratedOnAdd();

            // empresaID, documentoID and areadatosID are NOT NULL foreign keys, so every saved row
            // must reference an existing principal for all three.
            builder.Property(x => x.empresaID)
                .HasColumnName("empresaID")
                .HasColumnType("int")
                .IsRequired();

            builder.Property(x => x.documentoID)
                .HasColumnName("documentoID")
                .HasColumnType("int")
                .IsRequired();

            builder.Property(x => x.orden)
                .HasColumnName("orden")
                .HasColumnType("int")
                .IsRequired();

            builder.Property(x => x.areadatosID)
                .HasColumnName("areadatosID")
                .HasColumnType("int")
                .IsRequired();

            // The string foreign keys from here on accept null, which leaves that link empty;
            // HasMaxLength repeats the length in the column type and must be kept in step with it.
            builder.Property(x => x.cuentaID)
                .HasColumnName("cuentaID")
                .HasColumnType("nvarchar(15)")
                .IsRequired(false)
                .HasMaxLength(15);

            builder.Property(x => x.cuentacontrapID)
                .HasColumnName("cuentacontrapID")
                .HasColumnType("nvarchar(15)")
                .IsRequired(false)
                .HasMaxLength(15);

            builder.Property(x => x.monedacod)
                .HasColumnName("monedacod")
                .HasColumnType("nvarchar(5)")
                .IsRequired(false)
                .HasMaxLength(5);


            // numeric(12,5) holds 7 digits before the point and 5 after, so the largest value is
            // 9999999.99999; anything wider is rejected by the database.
            builder.Property(x => x.tipocambiof)
                .HasColumnName("tipocambiof")
                .HasColumnType("numeric(12,5)")
                .IsRequired();

            // numeric(15,2) leaves 13 integer digits, up to 9999999999999.99; vrcredito, vrbase
            // and vrimpuesto use the same type.
            builder.Property(x => x.vrdebito)
                .HasColumnName("vrdebito")
                .HasColumnType("numeric(15,2)")
                .IsRequired();

            builder.Property(x => x.vrcredito)
                .HasColumnName("vrcredito")
                .HasColumnType("numeric(15,2)")
                .IsRequired();

            // Four decimals leave 11 integer digits, so 99999999999.9999 is the widest value that
            // fits.
            builder.Property(x => x.cantidad)
                .HasColumnName("cantidad")
                .HasColumnType("numeric(15,4)")
                .IsRequired();

            builder.Property(x => x.detalle)
                .HasColumnName("detalle")
                .HasColumnType("nvarchar(max)")
                .IsRequired(false);

            builder.Property(x => x.terceroID)
                .HasColumnName("terceroID")
                .HasColumnType("nvarchar(20)")
                .IsRequired(false)
                .HasMaxLength(20);

            builder.Property(x => x.ccostoID)
                .HasColumnName("ccostoID")
                .HasColumnType("nvarchar(6)")
                .IsRequired(false)
                .HasMaxLength(6);

            builder.Property(x => x.vrbase)
                .HasColumnName("vrbase")
                .HasColumnType("numeric(15,2)")
                .IsRequired();

            builder.Property(x => x.vrimpuesto)
                .HasColumnName("vrimpuesto")
                .HasColumnType("numeric(15,2)")
                .IsRequired();

            builder.Property(x => x.nodeduc)
                .HasColumnName("nodeduc")
                .HasColumnType("bit")
                .IsRequired();

            // docrelaID is the only nullable int column; it is the foreign key of the
            // documentorela link below.
            builder.Property(x => x.docrelaID)
                .HasColumnName("docrelaID")
                .HasColumnType("int")
                .IsRequired(false);

            builder.Property(x => x.cuotadocr)
                .HasColumnName("cuotadocr")
                .HasColumnType("nvarchar(4)")
                .IsRequired(false)
                .HasMaxLength(4);

            builder.Property(x => x.tareteID)
                .HasColumnName("tareteID")
                .HasColumnType("nvarchar(3)")
                .IsRequired(false)
                .HasMaxLength(3);

            // numeric(5,2) caps porcenimpuesto at 999.99.
            builder.Property(x => x.porcenimpuesto)
                .HasColumnName("porcenimpuesto")
                .HasColumnType("numeric(5,2)")
                .IsRequired();

            builder.Property(x => x.tipomovcontable)
                .HasColumnName("tipomovcontable")
                .HasColumnType("bit")
                .IsRequired();

            // ClientSetNull: deleting a tracked principal makes EF null the key on loaded
            // dependents, but areadatosID is NOT NULL, so the delete fails until those ittran rows
            // are removed or repointed.
            builder
                .HasOne(a => a.areadatos)
                .WithMany(b => b.ittranes)
                .HasForeignKey(c => c.areadatosID)
                .HasConstraintName("FK_ittran_areadatos")
                .OnDelete(DeleteBehavior.ClientSetNull);

            builder
                .HasOne(a => a.ccosto)
                .WithMany(b => b.ittranes)
                .HasForeignKey(c => c.ccostoID)
                .HasConstraintName("FK_ittran_ccosto")
                .OnDelete(DeleteBehavior.ClientSetNull);

            // cuenta and cuentacontrap each name their own inverse collection, which keeps
            // cuentaID and cuentacontrapID as two separate relationships.
            builder
                .HasOne(a => a.cuenta)
                .WithMany(b => b.ittranes_cuentaID)
                .HasForeignKey(c => c.cuentaID)
                .HasConstraintName("FK_ittran_cuenta")
                .OnDelete(DeleteBehavior.ClientSetNull);

            builder
                .HasOne(a => a.cuentacontrap)
                .WithMany(b => b.ittranes_cuentacontrapID)
                .HasForeignKey(c => c.cuentacontrapID)
                .HasConstraintName("FK_ittran_cuentacontrap")
                .OnDelete(DeleteBehavior.ClientSetNull);

            builder
                .HasOne(a => a.documento)
                .WithMany(b => b.ittrans)
                .HasForeignKey(c => c.documentoID)
                .HasConstraintName("FK_ittran_documento")
                .OnDelete(DeleteBehavior.ClientSetNull);

            // documentorela uses ittranes_docrelaID, apart from the ittrans collection that
            // documento fills, so documentoID and docrelaID are tracked independently.
            builder
                .HasOne(a => a.documentorela)
                .WithMany(b => b.ittranes_docrelaID)
                .HasForeignKey(c => c.docrelaID)
                .HasConstraintName("FK_ittran_documentorela")
                .OnDelete(DeleteBehavior.ClientSetNull);

            builder
                .HasOne(a => a.empresa)
                .WithMany(b => b.ittranes)
                .HasForeignKey(c => c.empresaID)
                .HasConstraintName("FK_ittran_empresa")
                .OnDelete(DeleteBehavior.ClientSetNull);

            // For optional keys such as tareteID, deleting the principal nulls the key on tracked
            // ittran rows, while rows not loaded still block the delete at the database.
            builder
                .HasOne(a => a.tarete)
                .WithMany(b => b.ittranes)
                .HasForeignKey(c => c.tareteID)
                .HasConstraintName("FK_ittran_tarete")
                .OnDelete(DeleteBehavior.ClientSetNull);

            builder
                .HasOne(a => a.tercero)
                .WithMany(b => b.ittranes)
                .HasForeignKey(c => c.terceroID)
                .HasConstraintName("FK_ittran_tercero")
                .OnDelete(DeleteBehavior.ClientSetNull);
        }
    }
}
