/*
 * Maps rutaentrega to dbo.rutaentrega, which holds, for one client, an order value, a planillas
 * count, and creation and modification times, linked to empresa and to tercero. A unique index on
 * clienteID allows at most one row per client. So although tercero is configured with many
 * rutaentregas, each tercero has at most one.
 */
using System.Data.Common;
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    public class rutaentregaMap : IEntityTypeConfiguration<rutaentrega>
    {
        public void Configure(EntityTypeBuilder<rutaentrega> builder)
        {
            builder.ToTable(nameof(rutaentrega), "dbo");
            //Keys
            builder.HasKey(x => x.id).HasName("PK_rutaentrega").IsClustered(true);
            //Properties
            builder.Property(x => x.id).IsRequired(true).HasColumnName(nameof(rutaentrega.id)).HasColumnType(typeName: "int").ValueGeneratedOnAdd().UseIdentityColumn(1,1);
            builder.Property(x => x.clienteID).IsRequired(true).HasMaxLength(20).HasColumnType(typeName: "nvarchar(20)").HasColumnName(nameof(rutaentrega.clienteID));
            // numeric(30,10) stores up to 20 integer digits and 10 decimals, so an order value
            // such as 12.5 is kept exactly rather than rounded.
            builder.Property(x => x.orden).IsRequired(true).HasColumnName(nameof(rutaentrega.orden)).HasColumnType(typeName: "numeric(30,10)");
            // fcrea is required while fmodifica is nullable, so a row that has never been modified
            // can leave fmodifica empty.
            builder.Property(x => x.fcrea).IsRequired(true).HasColumnName(nameof(rutaentrega.fcrea)).HasColumnType(typeName: "datetime");
            builder.Property(x => x.fmodifica).IsRequired(false).HasColumnName(nameof(rutaentrega.fmodifica)).HasColumnType(typeName: "datetime");
            builder.Property(x => x.empresaID).IsRequired(true).HasColumnName(nameof(rutaentrega.empresaID)).HasColumnType(typeName: "int");
            builder.Property(x => x.planillas).IsRequired(true).HasColumnName(nameof(rutaentrega.planillas)).HasColumnType(typeName: "int");
            //Indices
            builder.HasIndex(x=> x.clienteID).HasName("IX_clienteID").IsUnique(true);

            //Relationships
            builder.HasOne(a => a.empresa)
                .WithMany(b => b.rutaentregas).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_rutaentrega_empresa");
            // No OnDelete is given here, and because clienteID is required, EF Core's default for
            // a required relationship, Cascade, applies. Deleting a tercero therefore deletes its
            // rutaentrega row, unlike the ClientSetNull link to empresa above.
            builder.HasOne(a => a.tercero)
                .WithMany(b => b.rutaentregas).HasForeignKey(c => c.clienteID).HasConstraintName("FK_rutaentrega_tercero");
        }
    }
}
