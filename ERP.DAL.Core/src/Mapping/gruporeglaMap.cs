/*
 * Maps the gruporegla entity onto the dbo.gruporegla SQL Server table for Entity Framework Core.
 * The table has an identity key, a required name, an active flag and a one-character type, three
 * optional classification columns, and a required owning empresa. Configure only declares metadata
 * that queries, saves and migrations then rely on.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class gruporeglaMap : IEntityTypeConfiguration<gruporegla>
    {
        public void Configure(EntityTypeBuilder<gruporegla> builder)
        {
            builder.ToTable("gruporegla", "dbo");
            builder.HasKey(x => x.id).HasName("PK_gruporegla").IsClustered();

            // The database assigns ids starting at 1 and rising by 1, so a new entity's id is
            // known only after SaveChanges.
            builder.Property(x => x.id).HasColumnName(@"id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(1, 1);
            builder.Property(x => x.nombre).HasColumnName(@"nombre").HasColumnType("nvarchar(100)").IsRequired().HasMaxLength(100);
            builder.Property(x => x.activo).HasColumnName(@"activo").HasColumnType("bit").IsRequired();
            builder.Property(x => x.tipo).HasColumnName(@"tipo").HasColumnType("nvarchar(1)").IsRequired().HasMaxLength(1);
            builder.Property(x => x.tipocomision).HasColumnName(@"tipocomision").HasColumnType("nvarchar(1)").IsRequired(false).HasMaxLength(1);
            builder.Property(x => x.tipometrica).HasColumnName(@"tipometrica").HasColumnType("nvarchar(1)").IsRequired(false).HasMaxLength(1);
            builder.Property(x => x.metrica).HasColumnName(@"metrica").HasColumnType("nvarchar(20)").IsRequired(false).HasMaxLength(20);
            builder.Property(x => x.empresaID).HasColumnName(@"empresaID").HasColumnType("int").IsRequired();

            // ClientSetNull gives the database constraint no cascading action, so the database
            // refuses to delete an empresa while rows here still point to it.
            builder.HasOne(a => a.empresa).WithMany(b => b.gruporeglas).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_gruporegla_empresa");
        }
    }
}
