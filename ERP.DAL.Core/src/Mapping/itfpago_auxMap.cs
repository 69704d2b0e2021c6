/*
 * Maps the itfpago_aux entity onto the dbo.itfpago_aux SQL Server table for Entity Framework Core.
 * It sets each column's name, SQL type, length and nullability, plus the clustered identity key,
 * an index on documentID and nine foreign-key relationships. EF Core calls Configure while
 * building the model, before any query or save, so a changed type or length here must agree with
 * the real column. Every relationship uses ClientSetNull, so none of the database constraints
 * cascades a delete.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
	public class itfpago_auxMap : IEntityTypeConfiguration<itfpago_aux>
	{
		/// <summary>
		/// The key is an SQL Server identity that starts at 1 and rises by 1. With
		/// ValueGeneratedOnAdd, EF Core leaves id out of the INSERT and reads the generated value
		/// back, so new rows should keep id at its default.
		/// </summary>
		public void Configure(EntityTypeBuilder<itfpago_aux> builder)
		{
  // Table / View
  builder.ToTable("itfpago_aux", "dbo");

  // Primary Key
  builder.HasKey(x => x.id).IsClustered(true).HasName("PK_itfpago_aux");

  // Properties
			builder.Property(x => x.id)
    .IsRequired(true)
    .ValueGeneratedOnAdd()
    .HasColumnName("id")
    .HasColumnType("int")
    .UseIdentityColumn(seed: 1, increment: 1)
    ;

			builder.Property(x => x.documentID)
    .IsRequired(true)
    .HasColumnName("documentID")
    .HasColumnType("int");

			// HasMaxLength matches nvarchar(4), so parameters are sized to the column and a
			// 5-character num fails on save instead of fitting.
			builder.Property(x => x.num)
    .IsRequired(true)
    .HasColumnName("num")
    .HasColumnType("nvarchar(4)")
    .HasMaxLength(4);

			builder.Property(x => x.orden)
    .IsRequired(true)
    .HasColumnName("orden")
    .HasColumnType("int");

			// In numeric(15,2) there are 13 integer digits and 2 decimals, so 1234567890123.45 is
			// the largest value that fits.
			builder.Property(x => x.vrfpago)
    .IsRequired(true)
    .HasColumnName("vrfpago")
    .HasColumnType("numeric(15,2)");

			// fechaven is date-only and may be null, so any time part of the value is not kept.
			builder.Property(x => x.fechaven)
    .IsRequired(false)
    .HasColumnName("fechaven")
    .HasColumnType("date");

			builder.Property(x => x.fpagoID)
    .IsRequired(true)
    .HasColumnName("fpagoID")
    .HasColumnType("nvarchar(3)")
    .HasMaxLength(3);

			builder.Property(x => x.ccostoID)
    .IsRequired(false)
    .HasColumnName("ccostoID")
    .HasColumnType("nvarchar(6)")
    .HasMaxLength(6);

			builder.Property(x => x.terceroID)
    .IsRequired(false)
    .HasColumnName("terceroID")
    .HasColumnType("nvarchar(20)")
    .HasMaxLength(20);

			builder.Property(x => x.plazo)
    .IsRequired(true)
    .HasColumnName("plazo")
    .HasColumnType("int");

			// pdtocond has a numeric(8,2) range, which tops out at 999999.99 and is much narrower
			// than the numeric(15,2) amounts around it.
			builder.Property(x => x.pdtocond)
    .IsRequired(true)
    .HasColumnName("pdtocond")
    .HasColumnType("numeric(8,2)");

			builder.Property(x => x.vrdtocond)
    .IsRequired(true)
    .HasColumnName("vrdtocond")
    .HasColumnType("numeric(15,2)");

			builder.Property(x => x.voucher)
    .IsRequired(false)
    .HasColumnName("voucher")
    .HasColumnType("nvarchar(50)")
    .HasMaxLength(50);

			builder.Property(x => x.condipagoID)
    .IsRequired(false)
    .HasColumnName("condipagoID")
    .HasColumnType("nvarchar(4)")
    .HasMaxLength(4);

			builder.Property(x => x.vrinteres)
    .IsRequired(false)
    .HasColumnName("vrinteres")
    .HasColumnType("numeric(15,2)");

			builder.Property(x => x.chequeID)
    .IsRequired(false)
    .HasColumnName("chequeID")
    .HasColumnType("uniqueidentifier");

			builder.Property(x => x.areadatosID)
    .IsRequired(true)
    .HasColumnName("areadatosID")
    .HasColumnType("int");

			builder.Property(x => x.empresaID)
    .IsRequired(true)
    .HasColumnName("empresaID")
    .HasColumnType("int");

			builder.Property(x => x.transacbancariacliente)
    .IsRequired(true)
    .HasColumnName("transacbancariacliente")
    .HasColumnType("bit");

			builder.Property(x => x.fechatransacbancaria)
    .IsRequired(false)
    .HasColumnName("fechatransacbancaria")
    .HasColumnType("date");

			builder.Property(x => x.bancotransacbancariaID)
    .IsRequired(false)
    .HasColumnName("bancotransacbancariaID")
    .HasColumnType("nvarchar(20)")
    .HasMaxLength(20);

			// Indexes
			builder.HasIndex(x => x.documentID).HasName("IX_itfpago_aux_documentID");

			// Foreign Keys
			builder.HasOne(a => a.areadatos).WithMany(b => b.itfpago_aux).HasForeignKey(c => c.areadatosID).HasConstraintName("FK_itfpago_aux_areadatos").OnDelete(DeleteBehavior.ClientSetNull);
			// bancotransacbancariaID and terceroID each get their own inverse collection, so EF
			// Core treats them as two separate relationships. FK_itfpago_aux_tercerobanco is only
			// the constraint's name.
			builder.HasOne(a => a.bancotransacbancaria).WithMany(b => b.itfpago_aux_bancotransacbancariaID).HasForeignKey(c => c.bancotransacbancariaID).HasConstraintName("FK_itfpago_aux_tercerobanco").OnDelete(DeleteBehavior.ClientSetNull);
			builder.HasOne(a => a.ccosto).WithMany(b => b.itfpago_aux).HasForeignKey(c => c.ccostoID).HasConstraintName("FK_itfpago_aux_ccosto").OnDelete(DeleteBehavior.ClientSetNull);
			builder.HasOne(a => a.cheque).WithMany(b => b.itfpago_aux).HasForeignKey(c => c.chequeID).HasConstraintName("FK_itfpago_aux_cheque").OnDelete(DeleteBehavior.ClientSetNull);
			builder.HasOne(a => a.condipago).WithMany(b => b.itfpago_aux).HasForeignKey(c => c.condipagoID).HasConstraintName("FK_itfpago_aux_condipago").OnDelete(DeleteBehavior.ClientSetNull);
			// documentID is both this foreign key and the indexed column above, which serves
			// lookups of all rows for one document.
			builder.HasOne(a => a.documento_aux).WithMany(b => b.itfpago_aux).HasForeignKey(c => c.documentID).HasConstraintName("FK_itfpago_aux_document").OnDelete(DeleteBehavior.ClientSetNull);
			builder.HasOne(a => a.empresa).WithMany(b => b.itfpago_aux).HasForeignKey(c => c.empresaID).HasConstraintName("FK_itfpago_aux_empresa").OnDelete(DeleteBehavior.ClientSetNull);
			builder.HasOne(a => a.fpago).WithMany(b => b.itfpago_aux).HasForeignKey(c => c.fpagoID).HasConstraintName("FK_itfpago_aux_fpago").OnDelete(DeleteBehavior.ClientSetNull);
			// With ClientSetNull, deleting a tracked principal makes EF Core null the optional
			// keys, such as terceroID or ccostoID, on tracked rows, while the database constraint
			// itself takes no cascading action.
			builder.HasOne(a => a.tercero_terceroID).WithMany(b => b.itfpago_aux_terceroID).HasForeignKey(c => c.terceroID).HasConstraintName("FK_itfpago_aux_tercero").OnDelete(DeleteBehavior.ClientSetNull);
		}
	}
}
