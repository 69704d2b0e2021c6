/*
 * Maps niiftaxocomponente onto dbo.niiftaxocomponente for Entity Framework Core. It sets up an
 * identity clustered key, required codigox and nombre text columns, and a required link to
 * empresa.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;
using System.Text.Json;

namespace ERP.DAL.Core.Mapping
{
    public class niiftaxocomponenteMap : IEntityTypeConfiguration<niiftaxocomponente>
    {
        public void Configure(EntityTypeBuilder<niiftaxocomponente> builder)
        {
            builder.ToTable("niiftaxocomponente", "dbo");
            builder.HasKey(x => x.id).HasName("PK_niiftaxocomponente").IsClustered();

            builder.Property(x => x.id).HasColumnName(@"id").HasColumnType("int").IsRequired().UseIdentityColumn().ValueGeneratedOnAdd();
            builder.Property(x => x.empresaID).HasColumnName(@"empresaID").HasColumnType("int").IsRequired();
            builder.Property(x => x.codigox).HasColumnName(@"codigox").HasColumnType("nvarchar(10)").IsRequired().HasMaxLength(10);
            builder.Property(x => x.nombre).HasColumnName(@"nombre").HasColumnType("nvarchar(250)").IsRequired().HasMaxLength(250);
            builder.HasOne(a => a.empresa).WithMany(b => b.niiftaxocomponentes).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_niiftaxocomponente_empresa");
            // codigox is unique per empresa. Code A1 may exist once in empresa 1 and again in
            // empresa 2, but a second A1 in empresa 1 is rejected by the database.
            builder.HasIndex(x => new { x.codigox, x.empresaID }).IsUnique().HasName("IX_niiftaxocomponente_codigox");
        }
    }
}
