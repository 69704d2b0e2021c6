/*
 * Maps gruporestricvend to dbo.gruporestricvend. Each row ties a vendedor, stored as a tercero
 * key, within an empresa to an optional combination of grupo, fpago, tarete and tarica codes. A
 * unique index over that combination keeps a set of codes from being stored twice. Six foreign
 * keys tie each column to its own table.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class gruporestricvendMap : IEntityTypeConfiguration<gruporestricvend>
    {
        public void Configure(EntityTypeBuilder<gruporestricvend> builder)
        {
            builder.ToTable("gruporestricvend", "dbo");
            builder.HasKey(x => x.id).HasName("PK_gruporestricvend").IsClustered();

            builder.Property(x => x.id).HasColumnName(@"id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(1, 1);
            // vendedorID is a required string, not a number, and it is the foreign key for the
            // tercero navigation declared last.
            builder.Property(x => x.vendedorID).HasColumnName(@"vendedorID").HasColumnType("nvarchar(20)").IsRequired().HasMaxLength(20);
            builder.Property(x => x.grupoID).HasColumnName(@"grupoID").HasColumnType("nvarchar(8)").IsRequired(false).HasMaxLength(8);
            builder.Property(x => x.empresaID).HasColumnName(@"empresaID").HasColumnType("int").IsRequired();
            builder.Property(x => x.fpagoID).HasColumnName(@"fpagoID").HasColumnType("nvarchar(3)").IsRequired(false).HasMaxLength(3);
            builder.Property(x => x.tareteID).HasColumnName(@"tareteID").HasColumnType("nvarchar(3)").IsRequired(false).HasMaxLength(3);
            builder.Property(x => x.taricaID).HasColumnName(@"taricaID").HasColumnType("nvarchar(3)").IsRequired(false).HasMaxLength(3);
            // The column order here sets the index order, so grupoID leads and filters on grupoID
            // can seek on it. Four of the five columns are nullable. Under the SQL Server
            // provider's convention, the unique index therefore skips rows where any of those four
            // is null, so uniqueness binds only rows with every code filled.
            builder.HasIndex(x => new { x.grupoID, x.fpagoID, x.vendedorID, x.tareteID, x.taricaID }).IsUnique().HasName("IX_gruporestricvend");

            // None of the six relationships cascades, so the database refuses to delete an
            // empresa, fpago, grupo, tarete, tarica or tercero while a row here still references
            // it.
            builder.HasOne(a => a.empresa).WithMany(b => b.gruporestricvend).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_gruporestricvend_empresa");
            builder.HasOne(a => a.fpago).WithMany(b => b.gruporestricvend).HasForeignKey(c => c.fpagoID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_gruporestricvend_fpago");
            builder.HasOne(a => a.grupo).WithMany(b => b.gruporestricvend).HasForeignKey(c => c.grupoID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_gruporestricvend_grupo");
            builder.HasOne(a => a.tarete).WithMany(b => b.gruporestricvend).HasForeignKey(c => c.tareteID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_gruporestricvend_tarete");
            builder.HasOne(a => a.tarica).WithMany(b => b.gruporestricvend).HasForeignKey(c => c.taricaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_gruporestricvend_tarica");
            builder.HasOne(a => a.tercero).WithMany(b => b.gruporestricvend).HasForeignKey(c => c.vendedorID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_gruporestricvend_tercero");
        }
    }
}
