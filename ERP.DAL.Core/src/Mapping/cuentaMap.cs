/*
 * Maps the cuenta entity onto the dbo.cuenta table for EF Core, setting each property's column
 * name, SQL type, length and nullability. It also sets a hand-assigned text key, a row-version
 * concurrency token, a required link to empresa and five single-column indexes. Configure runs
 * while the model is built, and its rules decide which values EF writes on insert and update and
 * which it reads back from the database.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class cuentaMap : IEntityTypeConfiguration<cuenta>
    {
        public void Configure(EntityTypeBuilder<cuenta> builder)
        {
            builder.ToTable("cuenta", "dbo");
            // The clustered key makes SQL Server store rows in codigo order, and the fixed name
            // keeps the constraint as PK_cuenta rather than a generated name.
            builder.HasKey(x => x.codigo)
                .HasName("PK_cuenta")
                .IsClustered();

            // The key must be set in code before the entity is added, because EF never generates
            // it. Since it is a required nvarchar(15), a null or a code longer than 15 characters
            // is rejected when saved.
            builder.Property(x => x.codigo)
                .HasColumnName("codigo")
                .HasColumnType("nvarchar(15)")
                .IsRequired()  // NOT NULL
                .HasMaxLength(15)
                .ValueGeneratedNever();  // No identidad (SQL usa nvarchar asignado manualmente)

            // Because this column is marked as generated on add and update, EF leaves it out of
            // INSERT and UPDATE statements and reads the database's value back after each save.
            // Assigning codigopadre in code therefore does not change the stored value.
            builder.Property(x => x.codigopadre)
                .HasColumnName("codigopadre")
                .HasColumnType("nvarchar(12)")
                .IsRequired(false) // Nullable
                .HasMaxLength(12)
                .ValueGeneratedOnAddOrUpdate();

            builder.Property(x => x.nombre)
                .HasColumnName("nombre")
                .HasColumnType("nvarchar(100)")
                .IsRequired()
                .HasMaxLength(100);

            builder.Property(x => x.nat)
                .HasColumnName("nat")
                .HasColumnType("nvarchar(1)")
                .IsRequired()
                .HasMaxLength(1);

            // This flag and the ones after it through inactivo are required bit columns, so each
            // row stores an explicit true or false for every one of them.
            builder.Property(x => x.reqter)
                .HasColumnName("reqter")
                .HasColumnType("bit")
                .IsRequired();

            builder.Property(x => x.reqteracum)
                .HasColumnName("reqteracum")
                .HasColumnType("bit")
                .IsRequired();

            builder.Property(x => x.reqcco)
                .HasColumnName("reqcco")
                .HasColumnType("bit")
                .IsRequired();

            builder.Property(x => x.reqccoacum)
                .HasColumnName("reqccoacum")
                .HasColumnType("bit")
                .IsRequired();

            builder.Property(x => x.reqdoc)
                .HasColumnName("reqdoc")
                .HasColumnType("bit")
                .IsRequired();

            builder.Property(x => x.reqdocacum)
                .HasColumnName("reqdocacum")
                .HasColumnType("bit")
                .IsRequired();

            builder.Property(x => x.reqcant)
                .HasColumnName("reqcant")
                .HasColumnType("bit")
                .IsRequired();

            builder.Property(x => x.reqart)
                .HasColumnName("reqart")
                .HasColumnType("bit")
                .IsRequired();

            builder.Property(x => x.reqartacum)
                .HasColumnName("reqartacum")
                .HasColumnType("bit")
                .IsRequired();

            builder.Property(x => x.reqref1)
                .HasColumnName("reqref1")
                .HasColumnType("bit")
                .IsRequired();

            builder.Property(x => x.reqref2)
                .HasColumnName("reqref2")
                .HasColumnType("bit")
                .IsRequired();

            builder.Property(x => x.reqref3)
                .HasColumnName("reqref3")
                .HasColumnType("bit")
                .IsRequired();

            builder.Property(x => x.reciproca)
                .HasColumnName("reciproca")
                .HasColumnType("bit")
                .IsRequired();

            builder.Property(x => x.corriente)
                .HasColumnName("corriente")
                .HasColumnType("bit")
                .IsRequired();

            builder.Property(x => x.inactivo)
                .HasColumnName("inactivo")
                .HasColumnType("bit")
                .IsRequired();

            // SQL Server fills this row version on every insert and update, and EF adds it to the
            // WHERE clause of its UPDATE and DELETE. If another save changed the row after it was
            // read, no row matches and SaveChanges throws DbUpdateConcurrencyException.
            builder.Property(x => x.versionfila)
                .IsRowVersion()
                .HasColumnName("versionfila")
                .HasColumnType("timestamp(8)")
                .IsFixedLength()
                .IsRequired()
                .HasMaxLength(8);

            builder.Property(x => x.creadopor)
                .HasColumnName("creadopor")
                .HasColumnType("nvarchar(25)")
                .IsRequired(false)
                .HasMaxLength(25);

            builder.Property(x => x.fcreo)
                .HasColumnName("fcreo")
                .HasColumnType("datetime")
                .IsRequired(false);

            builder.Property(x => x.modifipor)
                .HasColumnName("modifipor")
                .HasColumnType("nvarchar(25)")
                .IsRequired(false)
                .HasMaxLength(25);

            builder.Property(x => x.fupdate)
                .HasColumnName("fupdate")
                .HasColumnType("datetime")
                .IsRequired(false);

            // numeric(15,2) allows at most 13 digits before the decimal point and 2 after, so the
            // largest value is 9999999999999.99.
            builder.Property(x => x.porinc)
                .HasColumnName("porinc")
                .HasColumnType("numeric(15,2)")
                .IsRequired(false);

            // Left null on insert, the database default applies and EF reads it back; a value set
            // in code is saved on insert and update.
            builder.Property(x => x.tiposaldo)
                .HasColumnName("tiposaldo")
                .HasColumnType("int")
                .IsRequired(false)
                .ValueGeneratedOnAdd(); // Permite default

            builder.Property(x => x.flujoefectivo)
                .HasColumnName("flujoefectivo")
                .HasColumnType("nvarchar(1)")
                .IsRequired(false)
                .HasMaxLength(1);

            // Unlike the required flags above, validasald and novaldocr are nullable bits, so each
            // can be true, false or null.
            builder.Property(x => x.validasald)
                .HasColumnName("validasald")
                .HasColumnType("bit")
                .IsRequired(false);

            builder.Property(x => x.novaldocr)
                .HasColumnName("novaldocr")
                .HasColumnType("bit")
                .IsRequired(false);

            // These NOT NULL columns have no value generation, so EF sends the entity's value on
            // insert even when it is false or 0.
            builder.Property(x => x.tienemenor)
                .HasColumnName("tienemenor")
                .HasColumnType("bit")
                .IsRequired();   // NOT NULL

            builder.Property(x => x.empresaID)
                .HasColumnName("empresaID")
                .HasColumnType("int")
                .IsRequired(); // NOT NULL (int en SQL)

            builder.Property(x => x.esdiferenciafiscal)
                .HasColumnName("esdiferenciafiscal")
                .HasColumnType("bit")
                .IsRequired(); // NOT NULL



            // Each cuenta belongs to exactly one empresa through empresaID. ClientSetNull gives
            // the database constraint no cascade, so deleting an empresa that still has cuentas
            // fails at the database instead of removing them.
            builder.HasOne(a => a.empresa)
                .WithMany(b => b.cuentas)
                .HasForeignKey(c => c.empresaID)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_cuenta_empresa");

            // These indexes are non-unique and each covers one column, so repeated values are
            // allowed and the indexes only speed filters on that column.
            builder.HasIndex(x => x.codigopadre)
                .HasName("IX_codigopadre");

            builder.HasIndex(x => x.porinc)
                .HasName("IX_porinc_codigo");

            builder.HasIndex(x => x.reqartacum)
                .HasName("ix_reqartacum");

            builder.HasIndex(x => x.reqdocacum)
                .HasName("IX_reqdocacum");

            builder.HasIndex(x => x.reqteracum)
                .HasName("IX_reqteracum");




        }
    }

}
