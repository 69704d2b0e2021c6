/*
 * Maps the conceptonov entity onto the SQL Server table th.conceptonov for Entity Framework Core.
 * The one Configure method sets a clustered identity key, each column's SQL type, length and
 * nullability, and eight many-to-one links to other entities. EF Core runs Configure once, while
 * it builds the model from this configuration, and not once per query.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    /// <summary>
    /// Implements IEntityTypeConfiguration, so EF Core can pick up these rules when the context
    /// applies this configuration class.
    /// </summary>
    public class conceptonovMap : IEntityTypeConfiguration<conceptonov>
    {
        public void Configure(EntityTypeBuilder<conceptonov> builder)
        {
            builder.ToTable("conceptonov", "th");
            // IsClustered is specific to SQL Server and makes the id key the physical order of the
            // table's rows.
            builder.HasKey(x => x.id).HasName("PK_conceptonov").IsClustered();
            // UseIdentityColumn(1, 1) sets seed 1 and increment 1, so the first row inserted gets
            // id 1 and the next gets 2. The database assigns the id on insert, and EF reads it
            // back into the entity after SaveChanges.
            builder.Property(x => x.id).HasColumnName(@"id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(1, 1);
            builder.Property(x => x.liquidar).HasColumnName(@"liquidar").HasColumnType("bit").IsRequired();
            // The fixed type nvarchar(1) and HasMaxLength(1) describe the same limit, so keep the
            // two in step when changing either one.
            builder.Property(x => x.tipo).HasColumnName(@"tipo").HasColumnType("nvarchar(1)").IsRequired().HasMaxLength(1);
            // This column is the foreign key for the conceptonomina link below. Because it is
            // required, every row must point to a conceptonomina.
            builder.Property(x => x.conceptonominaID).HasColumnName(@"conceptonominaID").HasColumnType("nvarchar(3)").IsRequired().HasMaxLength(3);
            // numeric(12,2) allows 10 digits before the point and 2 after, so the largest value is
            // 9999999999.99.
            builder.Property(x => x.valor).HasColumnName(@"valor").HasColumnType("numeric(12,2)").IsRequired();
            builder.Property(x => x.valor2).HasColumnName(@"valor2").HasColumnType("numeric(12,2)").IsRequired();
            builder.Property(x => x.cada).HasColumnName(@"cada").HasColumnType("int").IsRequired();
            // IsRequired(false) here and on the next few columns makes these foreign keys
            // nullable, which leaves their links optional.
            builder.Property(x => x.nominaID).HasColumnName(@"nominaID").HasColumnType("nvarchar(3)").IsRequired(false).HasMaxLength(3);
            builder.Property(x => x.contratoID).HasColumnName(@"contratoID").HasColumnType("int").IsRequired(false);
            builder.Property(x => x.periodonomiID).HasColumnName(@"periodonomiID").HasColumnType("int").IsRequired(false);
            builder.Property(x => x.fechadesde).HasColumnName(@"fechadesde").HasColumnType("date").IsRequired(false);
            builder.Property(x => x.fechahasta).HasColumnName(@"fechahasta").HasColumnType("date").IsRequired(false);
            builder.Property(x => x.cuotas).HasColumnName(@"cuotas").HasColumnType("int").IsRequired();
            // numeric(28,13) keeps 13 decimal places, a much finer scale than the money-like
            // numeric(12,2) columns.
            builder.Property(x => x.horas).HasColumnName(@"horas").HasColumnType("numeric(28,13)").IsRequired();
            // The @ prefix is needed because base is a C# keyword.
            builder.Property(x => x.@base).HasColumnName(@"base").HasColumnType("numeric(12,2)").IsRequired();
            builder.Property(x => x.porcen).HasColumnName(@"porcen").HasColumnType("numeric(12,2)").IsRequired();
            builder.Property(x => x.numero).HasColumnName(@"numero").HasColumnType("nvarchar(200)").IsRequired(false).HasMaxLength(200);
            builder.Property(x => x.tipodocID).HasColumnName(@"tipodocID").HasColumnType("nvarchar(4)").IsRequired(false).HasMaxLength(4);
            builder.Property(x => x.horaslab).HasColumnName(@"horaslab").HasColumnType("numeric(28,13)").IsRequired();
            builder.Property(x => x.docrelaID).HasColumnName(@"docrelaID").HasColumnType("int").IsRequired(false);
            builder.Property(x => x.empresaID).HasColumnName(@"empresaID").HasColumnType("int").IsRequired();
            builder.Property(x => x.ncuota).HasColumnName(@"ncuota").HasColumnType("nvarchar(7)").IsRequired(false).HasMaxLength(7);
            builder.Property(x => x.cuotadocr).HasColumnName(@"cuotadocr").HasColumnType("nvarchar(4)").IsRequired(false).HasMaxLength(4);
            builder.Property(x => x.automatica).HasColumnName(@"automatica").HasColumnType("bit").IsRequired();
            builder.Property(x => x.cuentaID).HasColumnName(@"cuentaID").HasColumnType("nvarchar(15)").IsRequired(false).HasMaxLength(15);
            builder.Property(x => x.horasfiscal).HasColumnName(@"horasfiscal").HasColumnType("numeric(28,13)").IsRequired();
            builder.Property(x => x.diasfiscal).HasColumnName(@"diasfiscal").HasColumnType("numeric(28,13)").IsRequired();
            builder.Property(x => x.nota).HasColumnName(@"nota").HasColumnType("nvarchar(120)").IsRequired(false).HasMaxLength(120);
            // With ClientSetNull, deleting a tracked principal makes EF null the foreign key of
            // the tracked dependents, and the database itself does not cascade. For a required key
            // such as conceptonominaID or empresaID, the null cannot be stored, so saving that
            // delete fails.
            builder.HasOne(a => a.conceptonomina).WithMany(b => b.conceptonov).HasForeignKey(c => c.conceptonominaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_conceptonov_conceptonomina");
            builder.HasOne(a => a.contrato).WithMany(b => b.conceptonov).HasForeignKey(c => c.contratoID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_conceptonov_contrato");
            builder.HasOne(a => a.cuenta).WithMany(b => b.conceptonov).HasForeignKey(c => c.cuentaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_conceptonov_cuenta");
            builder.HasOne(a => a.documento).WithMany(b => b.conceptonov).HasForeignKey(c => c.docrelaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_conceptonov_documento");
            builder.HasOne(a => a.empresa).WithMany(b => b.conceptonov).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_conceptonov_empresa");
            builder.HasOne(a => a.nomina).WithMany(b => b.conceptonov).HasForeignKey(c => c.nominaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_conceptonov_nomina");
            builder.HasOne(a => a.periodonomi).WithMany(b => b.conceptonov).HasForeignKey(c => c.periodonomiID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_conceptonov_periodonomi");
            // No OnDelete is given, so EF's default applies. Because tipodocID is nullable, that
            // default is ClientSetNull, the same as the other links.
            builder.HasOne(a => a.tipodoc).WithMany(b => b.conceptonov).HasForeignKey(c => c.tipodocID).HasConstraintName("FK_conceptonov_tipodoc");
        }
    }
}
