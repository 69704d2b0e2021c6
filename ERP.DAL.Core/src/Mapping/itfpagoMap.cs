/*
 * Maps the itfpago entity to the dbo.itfpago table for Entity Framework Core: column names, SQL
 * types, nullability and lengths for each property, the identity key, ten foreign-key
 * relationships and three indexes. EF Core applies it when the model is built, by calling
 * Configure once with the entity's builder. The last step hands the same builder to the
 * InitializePartial hook, so another part of this partial class can add to or override the
 * mapping.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public partial class itfpagoMap : IEntityTypeConfiguration<ERP.Entities.itfpago>
    {
        public void Configure(EntityTypeBuilder<ERP.Entities.itfpago> builder)
        {
            builder.ToTable("itfpago","dbo");
            // The primary key is a clustered index named PK_itfpago, so rows are stored physically
            // in id order.
            builder.HasKey(x => x.id).IsClustered().HasName("PK_itfpago");
            // With identity seed 1 and increment 1, the first row inserted gets id 1 and the next
            // gets 2. Because of ValueGeneratedOnAdd, EF leaves id out of the INSERT statement and
            // reads the generated value back into the entity.
            builder.Property(x => x.id)
			.HasColumnName("id")
			.HasColumnType("int")
			.IsRequired()
			.ValueGeneratedOnAdd()
			.UseIdentityColumn(1,1);
            builder.Property(x => x.documentID)
			.HasColumnName("documentID")
			.HasColumnType("int")
			.IsRequired();
            builder.Property(x => x.num)
			.HasColumnName("num")
			.HasColumnType("nvarchar(4)")
			.IsRequired()
			.HasMaxLength(4);
            builder.Property(x => x.orden)
			.HasColumnName("orden")
			.HasColumnType("int")
			.IsRequired();
            // numeric(15,2) holds up to 13 digits before the point and 2 after, so the largest
            // value is 9999999999999.99.
            builder.Property(x => x.vrfpago)
			.HasColumnName("vrfpago")
			.HasColumnType("numeric(15,2)")
			.IsRequired();
            // A date column keeps no time of day, so any time part of fechaven is not stored.
            // IsRequired(false) maps the property to a nullable column.
            builder.Property(x => x.fechaven)
			.HasColumnName("fechaven")
			.HasColumnType("date")
			.IsRequired(false);
            builder.Property(x => x.fpagoID)
			.HasColumnName("fpagoID")
			.HasColumnType("nvarchar(3)")
			.IsRequired()
			.HasMaxLength(3);
            builder.Property(x => x.ccostoID)
			.HasColumnName("ccostoID")
			.HasColumnType("nvarchar(6)")
			.IsRequired(false)
			.HasMaxLength(6);
            builder.Property(x => x.terceroID)
			.HasColumnName("terceroID")
			.HasColumnType("nvarchar(20)")
			.IsRequired(false)
			.HasMaxLength(20);
            builder.Property(x => x.plazo)
			.HasColumnName("plazo")
			.HasColumnType("int")
			.IsRequired();
            // numeric(8,2) is narrower than the value columns, with a largest value of 999999.99.
            builder.Property(x => x.pdtocond)
			.HasColumnName("pdtocond")
			.HasColumnType("numeric(8,2)")
			.IsRequired();
            builder.Property(x => x.vrdtocond)
			.HasColumnName("vrdtocond")
			.HasColumnType("numeric(15,2)")
			.IsRequired();
            builder.Property(x => x.voucher)
			.HasColumnName("voucher")
			.HasColumnType("nvarchar(50)")
			.IsRequired(false)
			.HasMaxLength(50);
            builder.Property(x => x.condipagoID)
			.HasColumnName("condipagoID")
			.HasColumnType("nvarchar(4)")
			.IsRequired(false)
			.HasMaxLength(4);
            builder.Property(x => x.vrinteres)
			.HasColumnName("vrinteres")
			.HasColumnType("numeric(15,2)")
			.IsRequired(false);
            builder.Property(x => x.dffranquicia)
			.HasColumnName("dffranquicia")
			.HasColumnType("nvarchar(10)")
			.IsRequired(false)
			.HasMaxLength(10);
            builder.Property(x => x.dftipocuenta)
			.HasColumnName("dftipocuenta")
			.HasColumnType("nvarchar(2)")
			.IsRequired(false)
			.HasMaxLength(2);
            builder.Property(x => x.dfnumtarjeta)
			.HasColumnName("dfnumtarjeta")
			.HasColumnType("nvarchar(4)")
			.IsRequired(false)
			.HasMaxLength(4);
            builder.Property(x => x.dffechatrx)
			.HasColumnName("dffechatrx")
			.HasColumnType("nvarchar(6)")
			.IsRequired(false)
			.HasMaxLength(6);
            builder.Property(x => x.dfhoratrx)
			.HasColumnName("dfhoratrx")
			.HasColumnType("nvarchar(4)")
			.IsRequired(false)
			.HasMaxLength(4);
            // This is a uniqueidentifier column, so it must match the GUID key type of the cheque
            // relationship below.
            builder.Property(x => x.chequeID)
			.HasColumnName("chequeID")
			.HasColumnType("uniqueidentifier")
			.IsRequired(false);
            builder.Property(x => x.areadatosID)
			.HasColumnName("areadatosID")
			.HasColumnType("int")
			.IsRequired();
            builder.Property(x => x.docrelaID)
			.HasColumnName("docrelaID")
			.HasColumnType("int")
			.IsRequired(false);
            builder.Property(x => x.empresaID)
			.HasColumnName("empresaID")
			.HasColumnType("int")
			.IsRequired();
            builder.Property(x => x.vrfpagoex)
			.HasColumnName("vrfpagoex")
			.HasColumnType("numeric(15,2)")
			.IsRequired(false);
            builder.Property(x => x.cuotadocr)
			.HasColumnName("cuotadocr")
			.HasColumnType("nvarchar(4)")
			.IsRequired(false)
			.HasMaxLength(4);
            builder.Property(x => x.transacbancariacliente)
			.HasColumnName("transacbancariacliente")
			.HasColumnType("bit")
			.IsRequired();
            builder.Property(x => x.fechatransacbancaria)
			.HasColumnName("fechatransacbancaria")
			.HasColumnType("date")
			.IsRequired(false);
            builder.Property(x => x.bancotransacbancariaID)
			.HasColumnName("bancotransacbancariaID")
			.HasColumnType("nvarchar(20)")
			.IsRequired(false)
			.HasMaxLength(20);
            // varbinary(200) stores voucherinfo as raw bytes, up to 200 of them, rather than as
            // text.
            builder.Property(x => x.voucherinfo)
			.HasColumnName("voucherinfo")
			.HasColumnType("varbinary(200)")
			.IsRequired(false)
			.HasMaxLength(200);
            // Each relationship uses DeleteBehavior.ClientSetNull. The database constraint does no
            // cascading, and when a principal is deleted EF only sets the foreign key to null on
            // dependents it is already tracking. HasConstraintName keeps the constraint names the
            // same as in the existing schema.
            builder.HasOne(a=>a.areadatos).WithMany(b=>b.itfpagos).HasForeignKey(c=>c.areadatosID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_itfpago_areadatos");
            builder.HasOne(a=>a.bancotransacbancaria).WithMany(b=>b.itfpagos_bancotransacbancariaID).HasForeignKey(c=>c.bancotransacbancariaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_itfpago_tercerobanco");
            builder.HasOne(a=>a.ccosto).WithMany(b=>b.itfpagos).HasForeignKey(c=>c.ccostoID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_itfpago_ccosto");
            builder.HasOne(a=>a.cheque).WithMany(b=>b.itfpagos).HasForeignKey(c=>c.chequeID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_itfpago_cheque");
            builder.HasOne(a=>a.condipago).WithMany(b=>b.itfpagos).HasForeignKey(c=>c.condipagoID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_itfpago_condipago");
            builder.HasOne(a=>a.documento).WithMany(b=>b.itfpagos).HasForeignKey(c=>c.documentID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_itfpago_document");
            // docrelaID links to documentorela through its own inverse collection,
            // itfpagosdocrela. This keeps these rows separate from the ones reached through
            // documento and itfpagos.
            builder.HasOne(a=>a.documentorela).WithMany(b=>b.itfpagosdocrela).HasForeignKey(c=>c.docrelaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_itfpago_docrela");
            builder.HasOne(a=>a.empresa).WithMany(b=>b.itfpagos).HasForeignKey(c=>c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_itfpago_empresa");
            builder.HasOne(a=>a.fpago).WithMany(b=>b.itfpagos).HasForeignKey(c=>c.fpagoID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_itfpago_fpago");
            builder.HasOne(a=>a.tercero).WithMany(b=>b.itfpagos).HasForeignKey(c=>c.terceroID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_itfpago_tercero");
            builder.HasIndex(x => new { x.documentID, x.num }).HasName("IX_documentID_FK");
            builder.HasIndex(x => x.fpagoID).HasName("IX_fpagoID");
            // This index is on the same (documentID, num) pair as IX_documentID_FK, but it is
            // unique. Two rows with the same documentID and the same num are rejected. For
            // example, a second num "0001" under documentID 5 would be refused.
            builder.HasIndex(x => new { x.documentID, x.num }).HasName("IX_num").IsUnique();
            // This runs after all mappings above, so anything an implementation sets here takes
            // precedence. If no part of the class gives InitializePartial a body, C#
            // partial-method rules make this call do nothing.
            InitializePartial(builder);
        }
        partial void InitializePartial(EntityTypeBuilder<ERP.Entities.itfpago> builder);
    }
}
