/*
 * Maps gsareadiagnostico to dbo.gsareadiagnostico: a bigint id that the caller must assign, plus a
 * short codigo and a nombre, scoped to an owning empresa.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class gsareadiagnosticoMap : IEntityTypeConfiguration<gsareadiagnostico>
    {
        public void Configure(EntityTypeBuilder<gsareadiagnostico> builder)
        {
            builder.ToTable("gsareadiagnostico", "dbo");
            builder.HasKey(x => x.id).HasName("PK_gsareadiagnostico").IsClustered();

            // Neither the database nor EF Core generates this id, so it is inserted exactly as
            // set. An entity left at 0 is stored with id 0, and a second such insert collides on
            // the key.
            builder.Property(x => x.id).HasColumnName(@"id").HasColumnType("bigint").IsRequired().ValueGeneratedNever();
            builder.Property(x => x.empresaID).HasColumnName(@"empresaID").HasColumnType("int").IsRequired();
            builder.Property(x => x.codigo).HasColumnName(@"codigo").HasColumnType("nvarchar(10)").IsRequired().HasMaxLength(10);
            builder.Property(x => x.nombre).HasColumnName(@"nombre").HasColumnType("nvarchar(60)").IsRequired().HasMaxLength(60);
            // codigo is unique only within an empresa. For example, empresaID 1 may hold codigo X
            // once, while empresaID 2 may also use X.
            builder.HasIndex(x => new { x.empresaID, x.codigo }).IsUnique().HasName("IX_gsareadiagnostico_codigo");

            builder.HasOne(a => a.empresa).WithMany(b => b.gsareadiagnosticos).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_gsareadiagnostico_empresa");
        }
    }
}
