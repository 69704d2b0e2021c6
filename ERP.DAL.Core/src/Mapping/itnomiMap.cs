/*
 * Maps the itnomi entity onto the th.itnomi table for Entity Framework Core, setting the primary
 * key, each column's SQL type, length and nullability, ten foreign-key relationships and one
 * composite index. EF Core calls Configure while it builds the model. Configure ends by calling
 * InitializePartial, so another part of this partial class can add to or override the settings
 * made here.
 */
namespace ERP.DAL.Core.Mapping
{
    using Microsoft.EntityFrameworkCore;
    using Microsoft.EntityFrameworkCore.Metadata.Builders;
    using ERP.Entities;
    using ERP.Entities.Mobile;

    public partial class itnomiMap : IEntityTypeConfiguration<itnomi>
    {
        /// <summary>
        /// Columns marked IsRequired(false) accept null. The rest are NOT NULL, so each of them
        /// needs a value on insert.
        /// </summary>
        public void Configure(EntityTypeBuilder<itnomi> builder)
        {
            builder.ToTable("itnomi", "th");
            // The key is named PK_itnomi so that the model's constraint name matches the existing
            // table.
            builder.HasKey(x => x.id).HasName("PK_itnomi");

            // The identity column is filled by the database on insert. EF reads the new id back
            // after SaveChanges, so callers leave id at 0 when adding rows.
            builder.Property(x => x.id).HasColumnName("id").HasColumnType("bigint").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn();
            builder.Property(x => x.documentID).HasColumnName("documentID").HasColumnType("int").IsRequired();
            builder.Property(x => x.contratoID).HasColumnName("contratoID").HasColumnType("int").IsRequired();
            // conceptoID is a three-character string key that joins to conceptonomina.
            // HasMaxLength repeats the column length, so the model also carries the limit.
            builder.Property(x => x.conceptoID).HasColumnName("conceptoID").HasColumnType("nvarchar(3)").IsRequired().HasMaxLength(3);
            builder.Property(x => x.esnovedad).HasColumnName("esnovedad").HasColumnType("bit").IsRequired();
            // numeric(15,4) allows 11 digits before the point and 4 after. For example,
            // 12345678901.2345 fits, but a twelfth integer digit does not.
            builder.Property(x => x.valor).HasColumnName("valor").HasColumnType("numeric(15,4)").IsRequired();
            // The @ prefix lets the C# keyword base serve as the property name. The column itself
            // is still called base.
            builder.Property(x => x.@base).HasColumnName("base").HasColumnType("numeric(15,4)").IsRequired(false);
            // numeric(28,13) keeps 15 integer digits and 13 decimals, so fractional days and hours
            // keep their precision.
            builder.Property(x => x.dias).HasColumnName("dias").HasColumnType("numeric(28,13)").IsRequired(false);
            builder.Property(x => x.horas).HasColumnName("horas").HasColumnType("numeric(28,13)").IsRequired(false);
            builder.Property(x => x.cuota).HasColumnName("cuota").HasColumnType("nvarchar(4)").IsRequired(false).HasMaxLength(4);
            builder.Property(x => x.tercerofondoID).HasColumnName("tercerofondoID").HasColumnType("nvarchar(20)").IsRequired(false).HasMaxLength(20);
            builder.Property(x => x.docrelaID).HasColumnName("docrelaID").HasColumnType("int").IsRequired(false);
            builder.Property(x => x.grupo).HasColumnName("grupo").HasColumnType("nvarchar(1)").IsRequired(false).HasMaxLength(1);
            builder.Property(x => x.fecharetiro).HasColumnName("fecharetiro").HasColumnType("date").IsRequired(false);
            builder.Property(x => x.fechaininov).HasColumnName("fechaininov").HasColumnType("date").IsRequired(false);
            builder.Property(x => x.fechafinnov).HasColumnName("fechafinnov").HasColumnType("date").IsRequired(false);
            // numeric(7,5) leaves only two integer digits, so the largest value is 99.99999. A
            // value of 0.125 fits, but 100 does not.
            builder.Property(x => x.porcen).HasColumnName("porcen").HasColumnType("numeric(7,5)").IsRequired(false);
            builder.Property(x => x.canthoraslab).HasColumnName("canthoraslab").HasColumnType("numeric(28,13)").IsRequired();
            builder.Property(x => x.cantdiaslab).HasColumnName("cantdiaslab").HasColumnType("numeric(28,13)").IsRequired();
            builder.Property(x => x.nominaID).HasColumnName("nominaID").HasColumnType("nvarchar(3)").IsRequired(false).HasMaxLength(3);
            builder.Property(x => x.novedadID).HasColumnName("novedadID").HasColumnType("int").IsRequired(false);
            builder.Property(x => x.cuentaID).HasColumnName("cuentaID").HasColumnType("nvarchar(15)").IsRequired(false).HasMaxLength(15);
            builder.Property(x => x.diasprov).HasColumnName("diasprov").HasColumnType("numeric(28,13)").IsRequired(false);
            builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();
            builder.Property(x => x.ncuota).HasColumnName("ncuota").HasColumnType("nvarchar(7)").IsRequired(false).HasMaxLength(7);
            builder.Property(x => x.solotiempo).HasColumnName("solotiempo").HasColumnType("bit").IsRequired();
            builder.Property(x => x.salariobasico).HasColumnName("salariobasico").HasColumnType("numeric(15,4)").IsRequired();
            // itnomipadreID is nullable and refers to another row of this same table. It is wired
            // up as a relationship further down.
            builder.Property(x => x.itnomipadreID).HasColumnName("itnomipadreID").HasColumnType("bigint").IsRequired(false);
            builder.Property(x => x.horasfiscal).HasColumnName("horasfiscal").HasColumnType("numeric(28,13)").IsRequired();
            builder.Property(x => x.diasfiscal).HasColumnName("diasfiscal").HasColumnType("numeric(28,13)").IsRequired();
            builder.Property(x => x.cada).HasColumnName("cada").HasColumnType("int").IsRequired();
            builder.Property(x => x.nota).HasColumnName("nota").HasColumnType("nvarchar(120)").IsRequired(false).HasMaxLength(120);
            builder.Property(x => x.conceptofijoID).HasColumnName("conceptofijoID").HasColumnType("int").IsRequired(false);
            builder.Property(x => x.horasturnolaboral).HasColumnName("horasturnolaboral").HasColumnType("numeric(28,13)").IsRequired();
            builder.Property(x => x.horasmeslaboral).HasColumnName("horasmeslaboral").HasColumnType("numeric(28,13)").IsRequired();
            builder.Property(x => x.diasmeslaboral).HasColumnName("diasmeslaboral").HasColumnType("numeric(28,13)").IsRequired();
            builder.Property(x => x.horasturnolaboralapagar).HasColumnName("horasturnolaboralapagar").HasColumnType("numeric(28,13)").IsRequired();
            // With ClientSetNull, deleting a principal sets this key to null only on dependents EF
            // is tracking. The database constraint does not cascade, so deleting a row still
            // referenced in the database is refused there.
            builder.HasOne(a => a.conceptofijo).WithMany(b => b.itnomis).HasForeignKey(c => c.conceptofijoID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_itnomi_conceptofijo");
            builder.HasOne(a => a.conceptonomina).WithMany(b => b.itnomis).HasForeignKey(c => c.conceptoID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_itnomi_conceptonomina");
            builder.HasOne(a => a.conceptonov).WithMany(b => b.itnomis).HasForeignKey(c => c.novedadID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_itnomi_novedad");
            builder.HasOne(a => a.contrato).WithMany(b => b.itnomis).HasForeignKey(c => c.contratoID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_itnomi_contrato");
            // docrela has its own inverse collection, itnomis_docrelaID. That keeps this link
            // apart from the documento relationship below.
            builder.HasOne(a => a.docrela).WithMany(b => b.itnomis_docrelaID).HasForeignKey(c => c.docrelaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_itnomi_document1");
            // No OnDelete is given here, and documentID is required, so EF's default cascade
            // applies. Deleting a document also deletes its itnomi rows.
            builder.HasOne(a => a.documento).WithMany(b => b.itnomis).HasForeignKey(c => c.documentID).HasConstraintName("FK_itnomi_document");
            builder.HasOne(a => a.empresa).WithMany(b => b.itnomis).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_itnomi_empresa");
            // This is a self-reference: a parent row's itnomis collection holds its child rows.
            // Deleting a tracked parent nulls itnomipadreID on its tracked children.
            builder.HasOne(a => a.itnomipadre).WithMany(b => b.itnomis).HasForeignKey(c => c.itnomipadreID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_itnomi_itnomipadre");
            builder.HasOne(a => a.nomina).WithMany(b => b.itnomis).HasForeignKey(c => c.nominaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_itnomi_nomina");
            builder.HasOne(a => a.tercero).WithMany(b => b.itnomis).HasForeignKey(c => c.tercerofondoID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_itnomi_tercero");
            // Because the index is ordered by documentID and then id, all rows of one document can
            // be read as a single range in id order.
            builder.HasIndex(x => new { x.documentID, x.id }).HasName("IXC_itnomi_documentID");
            // InitializePartial runs after every setting above, so anything it configures takes
            // precedence.
            InitializePartial(builder);
        }
        /// <summary>
        /// When no other part of the class implements this method, the call above does nothing.
        /// </summary>
        partial void InitializePartial(EntityTypeBuilder<itnomi> builder);
    }
}
