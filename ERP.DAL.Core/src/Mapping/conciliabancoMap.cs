/*
 * Maps the conciliabanco entity onto the dbo.conciliabanco table for Entity Framework Core, giving
 * each property its column name, SQL type, maximum length and whether it is required, plus the key
 * and the link to empresa. EF Core runs Configure while building the model when this class is
 * applied, not on each query.
 */
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.EntityFrameworkCore;

namespace ERP.DAL.Core.Mapping; 

public class conciliabancoMap : IEntityTypeConfiguration<ERP.Entities.conciliabanco>
{
	public void Configure(EntityTypeBuilder<ERP.Entities.conciliabanco> builder)
	{
		builder.ToTable("conciliabanco","dbo");
		// The primary key constraint is named PK_extractob rather than after the table, so
		// changing this name makes migrations rename the constraint.
		builder
			.HasKey(x => x.id)
			.HasName("PK_extractob")
			.IsClustered();
	// The identity column starts at 1 and steps by 1, so the first row gets 1 and the next gets 2.
	// EF leaves id unset on insert and reads back the generated value.
	builder.Property(x => x.id)
		.HasColumnName("id")
		.HasColumnType("int")
		.ValueGeneratedOnAdd()
		.IsRequired()
		.UseIdentityColumn(1, 1);
	builder.Property(x => x.fecha)
		.HasColumnName("fecha")
		.HasColumnType("date")
		.IsRequired(required:false);
	builder.Property(x => x.detalle)
		.HasColumnName("detalle")
		.HasColumnType("nvarchar(200)")
		.HasMaxLength(200)
		.IsRequired(required:false);
	// The numeric(15,2) columns hold up to 13 integer digits and 2 decimals, for example
	// 9999999999999.99.
	builder.Property(x => x.valor)
		.HasColumnName("valor")
		.HasColumnType("numeric(15,2)")
		.IsRequired(required:true);
	builder.Property(x => x.fdesde)
		.HasColumnName("fdesde")
		.HasColumnType("date")
		.IsRequired(required:true);
	builder.Property(x => x.fhasta)
		.HasColumnName("fhasta")
		.HasColumnType("date")
		.IsRequired(required:true);
	builder.Property(x => x.cuentaID)
		.HasColumnName("cuentaID")
		.HasColumnType("nvarchar(15)")
		.HasMaxLength(15)
		.IsRequired(required:true);
	builder.Property(x => x.saldoext)
		.HasColumnName("saldoext")
		.HasColumnType("numeric(15,2)")
		.IsRequired(required:true);
	builder.Property(x => x.tipo)
		.HasColumnName("tipo")
		.HasColumnType("nvarchar(4)")
		.HasMaxLength(4)
		.IsRequired(required:false);
	builder.Property(x => x.numero)
		.HasColumnName("numero")
		.HasColumnType("nvarchar(10)")
		.HasMaxLength(10)
		.IsRequired(required:false);
	builder.Property(x => x.salini)
		.HasColumnName("salini")
		.HasColumnType("numeric(15,2)")
		.IsRequired(required:true);
	builder.Property(x => x.debito)
		.HasColumnName("debito")
		.HasColumnType("numeric(15,2)")
		.IsRequired(required:true);
	builder.Property(x => x.credito)
		.HasColumnName("credito")
		.HasColumnType("numeric(15,2)")
		.IsRequired(required:true);
	builder.Property(x => x.saldo)
		.HasColumnName("saldo")
		.HasColumnType("numeric(15,2)")
		.IsRequired(required:true);
	builder.Property(x => x.cheque)
		.HasColumnName("cheque")
		.HasColumnType("nvarchar(40)")
		.HasMaxLength(40)
		.IsRequired(required:false);
	// Because this bit column is required, false is stored as 0, never null.
	builder.Property(x => x.concilia)
		.HasColumnName("concilia")
		.HasColumnType("bit")
		.IsRequired(required:true);
	builder.Property(x => x.voucher)
		.HasColumnName("voucher")
		.HasColumnType("nvarchar(50)")
		.HasMaxLength(50)
		.IsRequired(required:false);
	builder.Property(x => x.empresaID)
		.HasColumnName("empresaID")
		.HasColumnType("int")
		.IsRequired(required:true);
	// With ClientSetNull, deleting a tracked empresa tries to null empresaID on its tracked rows.
	// Since empresaID is required, saving fails unless those rows are deleted or reassigned first.
	builder
		.HasOne(a => a.empresa)
		.WithMany(b => b.conciliabancos)
		.OnDelete(DeleteBehavior.ClientSetNull)
		.HasForeignKey(c => c.empresaID)
		.HasConstraintName("FK_conciliabanco_empresa");
	}
}
