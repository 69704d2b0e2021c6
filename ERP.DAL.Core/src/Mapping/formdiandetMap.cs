/*
 * Tells Entity Framework Core how to store formdiandet entities in the dbo.formdiandet table:
 * column types and nullability, six foreign keys and a composite unique index. Configure only sets
 * model metadata and reads or writes no rows itself.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class formdiandetMap
        : IEntityTypeConfiguration<formdiandet>
    {
        public void Configure(EntityTypeBuilder<formdiandet> builder)
        {
            builder.ToTable("formdiandet", "dbo");
            builder.HasKey(x => x.id).HasName("PK_formdiandet").IsClustered();

            // The database fills id from an identity with seed 1 and step 1, so the first row gets
            // 1 and the next 2; EF reads the value back after saving.
            builder.Property(x => x.id).HasColumnName(@"id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(1, 1);
            builder.Property(x => x.coddianID).HasColumnName(@"coddianID").HasColumnType("int").IsRequired();
            // cuentaID and terceroID are string links that may be null, while coddianID and
            // empresaID must always hold a value.
            builder.Property(x => x.cuentaID).HasColumnName(@"cuentaID").HasColumnType("nvarchar(15)").IsRequired(false).HasMaxLength(15);
            builder.Property(x => x.terceroID).HasColumnName(@"terceroID").HasColumnType("nvarchar(20)").IsRequired(false).HasMaxLength(20);
            builder.Property(x => x.naturalezaID).HasColumnName(@"naturalezaID").HasColumnType("int").IsRequired(false);
            builder.Property(x => x.columnaID).HasColumnName(@"columnaID").HasColumnType("int").IsRequired(false);
            builder.Property(x => x.empresaID).HasColumnName(@"empresaID").HasColumnType("int").IsRequired();

            // Foreign keys
            builder.HasOne(a => a.coddian).WithMany(b => b.formdiandets).HasForeignKey(c => c.coddianID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_formdiandet_coddian");
            // With ClientSetNull the database constraint does not cascade, and EF nulls the key
            // only on tracked child rows when their parent is deleted. columna and naturaleza each
            // have their own inverse collection, which keeps the two relationships apart.
            builder.HasOne(a => a.columna).WithMany(b => b.formdiandets_columnaID).HasForeignKey(c => c.columnaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_formdiandet_parammediosCol");
            builder.HasOne(a => a.cuenta).WithMany(b => b.formdiandets).HasForeignKey(c => c.cuentaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_formdiandet_cuenta");
            builder.HasOne(a => a.empresa).WithMany(b => b.formdiandets).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_formdiandet_empresa");
            builder.HasOne(a => a.naturaleza).WithMany(b => b.formdiandets_naturalezaID).HasForeignKey(c => c.naturalezaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_formdiandet_parammediosNat");
            builder.HasOne(a => a.tercero).WithMany(b => b.formdiandets).HasForeignKey(c => c.terceroID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_formdiandet_tercero");

            // The pair must be unique: (5, "1105") stored twice is rejected, while (5, "1105") and
            // (5, "2205") may both exist.
            builder.HasIndex(x => new { x.coddianID, x.cuentaID }).HasName("IX_formdiandet").IsUnique();
        }
    }
}
