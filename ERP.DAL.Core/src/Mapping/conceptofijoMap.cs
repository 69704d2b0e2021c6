/*
 * Maps the conceptofijo entity onto th.conceptofijo for EF Core. It covers an identity key, flags,
 * a fixed value and a credit amount, count columns, an optional date range, and links to
 * conceptonomina, contrato, empresa, nomina and periodonomi. Configure declares the columns first,
 * then the five relationships, then a unique index over six columns that stops the same entry from
 * being stored twice.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class conceptofijoMap : IEntityTypeConfiguration<conceptofijo>
    {
        public void Configure(EntityTypeBuilder<conceptofijo> builder)
        {
            builder.ToTable("conceptofijo", "th");
            builder.HasKey(x => x.id).HasName("PK_conceptofijo").IsClustered();
            // id is an identity starting at 1 and stepping by 1; EF reads the generated value back
            // after the insert.
            builder.Property(x => x.id).HasColumnName(@"id").ValueGeneratedOnAdd().IsRequired().HasColumnType("int").UseIdentityColumn(1, 1);
            builder.Property(x => x.general).HasColumnName(@"general").IsRequired().HasColumnType("bit");
            builder.Property(x => x.liquidar).HasColumnName(@"liquidar").IsRequired().HasColumnType("bit");
            builder.Property(x => x.tipo).HasColumnName(@"tipo").IsRequired().HasMaxLength(1).HasColumnType("nvarchar(1)");
            // conceptonominaID is required, so every row must link to an existing conceptonomina,
            // with a code of at most three characters.
            builder.Property(x => x.conceptonominaID).HasColumnName(@"conceptonominaID").IsRequired().HasMaxLength(3).HasColumnType("nvarchar(3)");
            // valorfijo allows 10 digits before the point and two after, for example
            // 1234567890.12, which is a narrower range than valorcredito's numeric(15,2).
            builder.Property(x => x.valorfijo).HasColumnName(@"valorfijo").IsRequired().HasColumnType("numeric(12,2)");
            builder.Property(x => x.cada).HasColumnName(@"cada").IsRequired().HasColumnType("int");
            // nominaID, contratoID and periodonomiID are nullable, so a row can exist without a
            // specific nomina, contract or period; the matching relationships below are therefore
            // optional.
            builder.Property(x => x.nominaID).HasColumnName(@"nominaID").IsRequired(false).HasMaxLength(3).HasColumnType("nvarchar(3)");
            builder.Property(x => x.contratoID).HasColumnName(@"contratoID").IsRequired(false).HasColumnType("int");
            builder.Property(x => x.periodonomiID).HasColumnName(@"periodonomiID").IsRequired(false).HasColumnType("int");
            // fechadesde and fechahasta map to the date type, so only the day is stored, with no
            // time, and either one may be null.
            builder.Property(x => x.fechadesde).HasColumnName(@"fechadesde").IsRequired(false).HasColumnType("date");
            builder.Property(x => x.fechahasta).HasColumnName(@"fechahasta").IsRequired(false).HasColumnType("date");
            // cuotas, empresaID and valorcredito are required, so every row carries an instalment
            // count, an owning company and a credit amount, even when that amount is zero.
            builder.Property(x => x.cuotas).HasColumnName(@"cuotas").IsRequired().HasColumnType("int");
            builder.Property(x => x.empresaID).HasColumnName(@"empresaID").IsRequired().HasColumnType("int");
            builder.Property(x => x.valorcredito).HasColumnName(@"valorcredito").IsRequired().HasColumnType("numeric(15,2)");
            builder.Property(x => x.nota).HasColumnName(@"nota").IsRequired(false).HasMaxLength(120).HasColumnType("nvarchar(120)");
            builder.HasOne(a => a.conceptonomina).WithMany(b => b.conceptofijos).HasForeignKey(c => c.conceptonominaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_conceptofijo_conceptonomina");
            builder.HasOne(a => a.contrato).WithMany(b => b.conceptofijos).HasForeignKey(c => c.contratoID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_conceptofijo_contrato");
            builder.HasOne(a => a.empresa).WithMany(b => b.conceptofijos).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_conceptofijo_empresa");
            builder.HasOne(a => a.nomina).WithMany(b => b.conceptofijos).HasForeignKey(c => c.nominaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_conceptofijo_nomina");
            builder.HasOne(a => a.periodonomi).WithMany(b => b.conceptofijos).HasForeignKey(c => c.periodonomiID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_conceptofijo_periodonomi");
            // The index requires the combination of these six values to be unique. Saving a second
            // row with the same concept, nomina, contract, cada, credit amount and note fails in
            // the database. valorfijo, the dates and cuotas are not part of the index, so two rows
            // that differ only in those columns still conflict.
            builder.HasIndex(x => new { x.conceptonominaID, x.nominaID, x.contratoID, x.cada, x.valorcredito, x.nota}).IsUnique().HasName("IX_conceptofijo");
        }
    }
}
