/*
 * Maps clientemarcavend to dbo.clientemarcavend. Each row ties a required clienteID, vendedorID
 * and marcaID to an empresaID under a database identity key.
 */
using ERP.Constants;
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;


namespace ERP.DAL.Core.Mapping
{
    public class clientemarcavendMap : IEntityTypeConfiguration<clientemarcavend>
    {
        public void Configure(EntityTypeBuilder<clientemarcavend> builder)
        {
            builder.ToTable( "clientemarcavend", "dbo");

            builder.HasKey(x => x.id).IsClustered().HasName("PK_clientemarcavend");

            // The identity column has seed 1 and step 1, so the database assigns 1, 2, 3 and so
            // on. EF Core reads the value back after insert, so id should be left at its default
            // when adding a row.
            builder.Property(x => x.id).HasColumnName("id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(1,1);
			builder.Property(x => x.vendedorID).HasColumnName("vendedorID").HasColumnType("nvarchar(20)").IsRequired().HasMaxLength(20);
			builder.Property(x => x.clienteID).HasColumnName("clienteID").HasColumnType("nvarchar(20)").IsRequired().HasMaxLength(20);
			builder.Property(x => x.marcaID).HasColumnName("marcaID").HasColumnType("nvarchar(8)").IsRequired().HasMaxLength(8);
			builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();



			// cliente and vendedor each use their own inverse collection, which keeps the two
			// string foreign keys as separate relationships. None of the four relationships here
			// cascades in the database.
			builder.HasOne(a => a.cliente).WithMany(b => b.clientemarcavend_clienteID).HasForeignKey(c => c.clienteID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_clientemarcavend_tercerocliente");

			builder.HasOne(a => a.empresa).WithMany(b => b.clientemarcavend).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_clientemarcavend_empresa");

			builder.HasOne(a => a.marca).WithMany(b => b.clientemarcavend).HasForeignKey(c => c.marcaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_clientemarcavend_marca");

			builder.HasOne(a => a.vendedor).WithMany(b => b.clientemarcavend_vendedorID).HasForeignKey(c => c.vendedorID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_clientemarcavend_tercerovendedor");

        }
    }
}
