/*
 * Maps presupuesto rows in dbo.presupuesto for Entity Framework Core on SQL Server. Configure sets
 * the table, the identity key, column types and lengths, and four links to ccosto, cuenta, empresa
 * and presupuestom. Each row holds an amount for a date and an account, and belongs to one
 * presupuestom through presupuestomID.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    public class presupuestoMap : IEntityTypeConfiguration<presupuesto>
    {
        public void Configure(EntityTypeBuilder<presupuesto> builder)
        {
            builder.ToTable("presupuesto", "dbo");
            builder.HasKey(x => x.id).IsClustered().HasName("PK_presupuesto");
            // id is a SQL Server identity column, so the database assigns it on insert and EF
            // reads it back.
            builder.Property(x => x.id).HasColumnName("id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn();
            builder.Property(x => x.presupuestomID).HasColumnName("presupuestomID").HasColumnType("int").IsRequired();
            builder.Property(x => x.fecha).HasColumnName("fecha").HasColumnType("date").IsRequired();
            builder.Property(x => x.cuentaID).HasColumnName("cuentaID").HasColumnType("nvarchar(15)").IsRequired().HasMaxLength(15);
            // numeric(15,2) keeps two decimals, so an amount such as 1234.567 is stored as
            // 1234.57.
            builder.Property(x => x.valor).HasColumnName("valor").HasColumnType("numeric(15,2)").IsRequired();
            builder.Property(x => x.ccostoID).HasColumnName("ccostoID").HasColumnType("nvarchar(6)").IsRequired(false).HasMaxLength(6);
            // EF treats ano and mes as filled by the database on both insert and update. It leaves
            // them out of those statements and reads them back afterwards, so values set in code
            // are not saved.
            builder.Property(x => x.ano).HasColumnName("ano").HasColumnType("int").IsRequired(false).ValueGeneratedOnAddOrUpdate();
            builder.Property(x => x.mes).HasColumnName("mes").HasColumnType("int").IsRequired(false).ValueGeneratedOnAddOrUpdate();
            builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();

            builder.HasOne(a => a.ccosto).WithMany(b => b.presupuestos).HasForeignKey(c => c.ccostoID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_presupuesto_ccosto");
            builder.HasOne(a => a.cuenta).WithMany(b => b.presupuestos).HasForeignKey(c => c.cuentaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_presupuesto_cuenta");
            builder.HasOne(a => a.empresa).WithMany(b => b.presupuestos).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_presupuesto_empresa");
            // No OnDelete is set here, so EF Core's default for this required key, Cascade,
            // applies when a presupuestom is deleted.
            builder.HasOne(a => a.presupuestom).WithMany(b => b.presupuestos).HasForeignKey(c => c.presupuestomID).HasConstraintName("FK_presupuesto_presupuestom");

        }
    }
}
