/*
 * Maps the itprestacionsocial entity onto table th.itprestacionsocial with Entity Framework Core.
 * Each property gets an explicit column name and SQL type, and nullability decides which relations
 * are optional. Contract, document and nomi id are required, while company and data area may be
 * left empty. Four foreign keys tie each row to its area, contract, document and company, and a
 * composite index speeds up access by document.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class itprestacionsocialMap : IEntityTypeConfiguration<itprestacionsocial>
    {
        public void Configure(EntityTypeBuilder<itprestacionsocial> builder)
        {
            // The table sits in schema th rather than the default schema, so queries and
            // migrations refer to th.itprestacionsocial.
            builder.ToTable("itprestacionsocial", schema: "th");
            builder.HasKey(x => x.id).HasName("PK_itprestacionsocial");

            // The database assigns the key as an identity starting at 1 and increasing by 1, so a
            // new entity leaves id at its default 0 and EF reads back the generated value after
            // insert.
            builder.Property(x => x.id)
                .HasColumnName("id")
                .HasColumnType("int")
                .IsRequired()
                .ValueGeneratedOnAdd()
                .UseIdentityColumn(1, 1);
            builder.Property(x => x.contratoID)
                .HasColumnName("contratoID")
                .HasColumnType("int")
                .IsRequired();
            builder.Property(x => x.documentID)
                .HasColumnName("documentID")
                .HasColumnType("int")
                .IsRequired();
            builder.Property(x => x.itnomiid)
                .HasColumnName("itnomiid")
                .HasColumnType("int")
                .IsRequired();
            // Stored as non-Unicode varchar(2). Declaring the max length as well lets EF size
            // parameters to match the column.
            builder.Property(x => x.claseconcepto)
                .HasColumnName("claseconcepto")
                .HasColumnType("varchar(2)")
                .IsRequired()
                .IsUnicode(false)
                .HasMaxLength(2);

            // Unlike the other codes, this one may be null and holds up to 6 characters.
            builder.Property(x => x.subclaseconcepto)
                .HasColumnName("subclaseconcepto")
                .HasColumnType("varchar(6)")
                .IsRequired(false)
                .IsUnicode(false)
                .HasMaxLength(6);

            builder.Property(x => x.subtipodoc)
                .HasColumnName("subtipodoc")
                .HasColumnType("varchar(2)")
                .IsRequired()
                .IsUnicode(false)
                .HasMaxLength(2);
            builder.Property(x => x.fecha)
                .HasColumnName("fecha")
                .HasColumnType("date")
                .IsRequired();
            // numeric(15,6) keeps 9 integer digits and 6 decimals, so the largest value is
            // 999999999.999999.
            builder.Property(x => x.valor)
                .HasColumnName("valor")
                .HasColumnType("numeric(15,6)")
                .IsRequired();
            // numeric(28,13) keeps 15 integer digits and 13 decimals, which leaves room for
            // fractional day counts.
            builder.Property(x => x.dias)
                .HasColumnName("dias")
                .HasColumnType("numeric(28,13)")
                .IsRequired();
            builder.Property(x => x.diasfiscal)
                .HasColumnName("diasfiscal")
                .HasColumnType("numeric(28,13)")
                .IsRequired();
            // This column and areadatosID are nullable, which makes the company and area relations
            // optional.
            builder.Property(x => x.empresaID)
                .HasColumnName("empresaID")
                .HasColumnType("int")
                .IsRequired(false);
            builder.Property(x => x.areadatosID)
                .HasColumnName("areadatosID")
                .HasColumnType("int")
                .IsRequired(false);
            // With ClientSetNull, deleting a tracked principal makes EF null this key on loaded
            // dependents, while the database constraint itself does not cascade.
            builder
                .HasOne(a => a.areadatos)
                .WithMany(b => b.itprestacionsociales)
                .HasForeignKey(c => c.areadatosID)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_itprestacionsocial_areadatos");

            builder
                .HasOne(a => a.contrato)
                .WithMany(b => b.itprestacionsociales)
                .HasForeignKey(c => c.contratoID)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_itprestacionsocial_contrato");

            builder
                .HasOne(a => a.documento)
                .WithMany(b => b.itprestacionsociales)
                .HasForeignKey(c => c.documentID)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_itprestacionsocial_document");

            builder
                .HasOne(a => a.empresa)
                .WithMany(b => b.itprestacionsociales)
                .HasForeignKey(c => c.empresaID)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_itprestacionsocial_empresa");

            // The index leads with documentID and then id, so it serves lookups of a document's
            // rows in id order.
            builder
                .HasIndex(x => new { x.documentID, x.id })
                .HasName("IXC_itprestacionsocial_documento");
        }
    }
}
