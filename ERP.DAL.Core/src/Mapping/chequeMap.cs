/*
 * Maps the cheque entity onto the dbo.cheque table for Entity Framework Core: each column's name,
 * SQL type, length and nullability, the clustered primary key, and five foreign-key relationships.
 * EF Core runs Configure while building the model when this class is applied to the model builder,
 * so these settings shape the SQL for queries and saves and any migrations made from the model.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
namespace ERP.DAL.Core.Mapping
{
    public class chequeMap : IEntityTypeConfiguration<cheque>
    {
    
       
       public void Configure(EntityTypeBuilder<cheque> builder)
       {
		    builder.ToTable("cheque", "dbo");
		    builder.HasKey(x => x.chequeID).HasName("PK_cheque_1").IsClustered();
			
            // ValueGeneratedNever means EF Core makes no value for chequeID on insert, so callers
            // must assign the Guid before saving.
            builder.Property(x => x.chequeID).HasColumnName("chequeID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedNever();
            builder.Property(x => x.chequenum).HasColumnName("chequenum").HasColumnType("nvarchar(40)").IsRequired().HasMaxLength(40);
            // fecha is a date column, so any time of day is dropped when saved, unlike fechaestado
            // below, which is datetime.
            builder.Property(x => x.fecha).HasColumnName("fecha").HasColumnType("date").IsRequired();
            builder.Property(x => x.beneficiarioID).HasColumnName("beneficiarioID").HasColumnType("nvarchar(20)").IsRequired(false).HasMaxLength(20);
            builder.Property(x => x.titularID).HasColumnName("titularID").HasColumnType("nvarchar(20)").IsRequired(false).HasMaxLength(20);
            builder.Property(x => x.bancoID).HasColumnName("bancoID").HasColumnType("nvarchar(20)").IsRequired(false).HasMaxLength(20);
            builder.Property(x => x.cuentabancaria).HasColumnName("cuentabancaria").HasColumnType("nvarchar(30)").IsRequired(false).HasMaxLength(30);
            // numeric(12,2) holds ten digits before the point and two after, so the largest
            // storable value is 9999999999.99.
            builder.Property(x => x.valor).HasColumnName("valor").HasColumnType("numeric(12,2)").IsRequired();
            builder.Property(x => x.numaval).HasColumnName("numaval").HasColumnType("nvarchar(40)").IsRequired(false).HasMaxLength(40);
            builder.Property(x => x.avalistaID).HasColumnName("avalistaID").HasColumnType("nvarchar(20)").IsRequired(false).HasMaxLength(20);
            builder.Property(x => x.estado).HasColumnName("estado").HasColumnType("nvarchar(30)").IsRequired(false).HasMaxLength(30);
            builder.Property(x => x.fechaestado).HasColumnName("fechaestado").HasColumnType("datetime").IsRequired(false);
            builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();

            // All five relationships use ClientSetNull: deleting a tracked principal makes EF Core
            // null the matching key on tracked cheques, and the database gets no cascade rule.
            // Each names its own inverse collection so EF pairs the navigations explicitly.
            builder.HasOne(a => a.avalista).WithMany(b => b.cheques_avalistaID).HasForeignKey(c => c.avalistaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_cheque_terceroaval");
            builder.HasOne(a => a.banco).WithMany(b => b.cheques_bancoID).HasForeignKey(c => c.bancoID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_cheque_banco");
            builder.HasOne(a => a.beneficiario).WithMany(b => b.cheques_beneficiarioID).HasForeignKey(c => c.beneficiarioID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_cheque_beneficiario");
            // empresaID is a required int and cannot be nulled, so deleting an empresa that still
            // has tracked cheques is rejected instead.
            builder.HasOne(a => a.empresa).WithMany(b => b.cheques).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_cheque_empresa");
            builder.HasOne(a => a.titular).WithMany(b => b.cheques_titularID).HasForeignKey(c => c.titularID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_cheque_titular");
        }
    }
}
