/*
 * Maps the prestamo entity to dbo.prestamo for Entity Framework Core. Configure fixes the
 * clustered identity key and the column types for nrocuotas, finicio, periodicidadID, the three
 * percentage columns and afectanomina. It also sets six foreign keys: one each to documento,
 * empresa and periocidadnomina, and three to tercero through terceroID, codeudorID1 and
 * codeudorID2. A unique index on documentID then allows at most one prestamo row per document.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    public class prestamoMap : IEntityTypeConfiguration<ERP.Entities.prestamo>
    {
        public void Configure(EntityTypeBuilder<ERP.Entities.prestamo> builder)
        {
            #region Table & Keys
                builder.ToTable("prestamo", "dbo")   
                    .HasKey(x => new {x.id})
                    .HasName("PK_prestamo")
                    .IsClustered();
            #endregion

            #region Properties
                // Identity seeded at 1 with step 1. New rows leave id unset, and EF reads the
                // generated value back after insert.
                builder.Property(x => x.id)
                    .HasColumnName("id")
                    .HasColumnType("int")
                    .IsRequired()
                    .UseIdentityColumn(1, 1)
                    .ValueGeneratedOnAdd();
                // documentID is required, so every prestamo must point at an existing documento.
                // Combined with the unique index at the end, the link behaves one-to-one in the
                // database even though it is modelled as a collection on documento.
                builder.Property(x => x.documentID)
                    .HasColumnName("documentID")
                    .HasColumnType("int")
                    .IsRequired();
                // terceroID and both codeudor columns are nullable strings of up to 20 characters.
                // A row may reference none, one or several tercero rows.
                builder.Property(x => x.terceroID)
                    .HasColumnName("terceroID")
                    .HasColumnType("nvarchar(20)")
                    .HasMaxLength(20)
                    .IsRequired(false);
                builder.Property(x => x.codeudorID1)
                    .HasColumnName("codeudorID1")
                    .HasColumnType("nvarchar(20)")
                    .HasMaxLength(20)
                    .IsRequired(false);
                builder.Property(x => x.codeudorID2)
                    .HasColumnName("codeudorID2")
                    .HasColumnType("nvarchar(20)")
                    .HasMaxLength(20)
                    .IsRequired(false);
                builder.Property(x => x.nrodocumento)
                    .HasColumnName("nrodocumento")
                    .HasColumnType("nvarchar(30)")
                    .HasMaxLength(30)
                    .IsRequired(false);
                builder.Property(x => x.nrocuotas)
                    .HasColumnName("nrocuotas")
                    .HasColumnType("int")
                    .IsRequired();
                // finicio uses the SQL date type, so any time-of-day part of the value is not
                // stored.
                builder.Property(x => x.finicio)
                    .HasColumnName("finicio")
                    .HasColumnType("date")
                    .IsRequired();
                builder.Property(x => x.periodicidadID)
                    .HasColumnName("periodicidadID")
                    .HasColumnType("int")
                    .IsRequired();
                // numeric(15,2) holds up to 13 digits before the decimal point and 2 after, for a
                // maximum of 9999999999999.99. porceinteres and porcemora are required, while
                // porceseguro may be null.
                builder.Property(x => x.porceinteres)
                    .HasColumnName("porceinteres")
                    .HasColumnType("numeric(15,2)")
                    .IsRequired();
                builder.Property(x => x.porcemora)
                    .HasColumnName("porcemora")
                    .HasColumnType("numeric(15,2)")
                    .IsRequired();
                builder.Property(x => x.porceseguro)
                    .HasColumnName("porceseguro")
                    .HasColumnType("numeric(15,2)")
                    .IsRequired(false);
                builder.Property(x => x.afectanomina)
                    .HasColumnName("afectanomina")
                    .HasColumnType("bit")
                    .IsRequired();
                builder.Property(x => x.empresaID)
                    .HasColumnName("empresaID")
                    .HasColumnType("int")
                    .IsRequired();
            #endregion
            
            #region Relationships
                // For required keys such as documentID, empresaID and periodicidadID,
                // ClientSetNull leaves the database constraint without a cascade. A principal row
                // that still has prestamo rows cannot be deleted by the database alone.
                builder.HasOne(a => a.documento)
                    .WithMany(b => b.prestamos)
                    .HasForeignKey(c => c.documentID)
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .HasConstraintName("FK_prestamo_document");
                builder.HasOne(a => a.empresa)
                    .WithMany(b => b.prestamos)
                    .HasForeignKey(c => c.empresaID)
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .HasConstraintName("FK_prestamo_empresa");
                builder.HasOne(a => a.periocidadnomina)
                    .WithMany(b => b.prestamos)
                    .HasForeignKey(c => c.periodicidadID)
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .HasConstraintName("FK_prestamo_periocidadnomina");
                // Three relationships run from prestamo to tercero, so each one has its own
                // navigation pair on both sides. Without these distinct pairs, EF could not tell
                // which key belongs to which navigation.
                builder.HasOne(a => a.tercero_codeudorID1)
                    .WithMany(b => b.prestamos_codeudorID1)
                    .HasForeignKey(c => c.codeudorID1)
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .HasConstraintName("FK_prestamo_tercero");
                // FK_prestamo_tercero covers codeudorID1, FK_prestamo_tercero1 covers codeudorID2,
                // and FK_prestamo_terceroID, below, covers terceroID. These names keep the model
                // matched to the constraints already in the database.
                builder.HasOne(a => a.tercero_codeudorID2)
                    .WithMany(b => b.prestamos_codeudorID2)
                    .HasForeignKey(c => c.codeudorID2)
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .HasConstraintName("FK_prestamo_tercero1");
                builder.HasOne(a => a.tercero_terceroID)
                    .WithMany(b => b.prestamos_terceroID)
                    .HasForeignKey(c => c.terceroID)
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .HasConstraintName("FK_prestamo_terceroID");
            #endregion
            
            #region Indexing
                // IsUnique on documentID means that once one row has documentID 42, a second
                // prestamo with 42 is rejected by the database.
                builder.HasIndex(x => new { x.documentID })
                    .HasName("IX_documentID")
                    .IsUnique();
            #endregion
        }
    }
}
