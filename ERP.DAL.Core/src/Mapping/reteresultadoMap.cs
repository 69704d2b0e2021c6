/*
 * Maps the reteresultado entity to table th.reteresultado in Entity Framework Core. Each row
 * carries a detail text, a value and an ordering number, and points to a contrato, a documento, an
 * empresa and a tercero. Every column is required, and none of the four relationships cascades
 * deletes.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
 
namespace ERP.DAL.Core.Mapping
{
    public class reteresultadoMap : IEntityTypeConfiguration<reteresultado>
    {
        public void Configure(EntityTypeBuilder<reteresultado> builder)
        {
            builder.ToTable("reteresultado", "th");
		    builder.HasKey(x => x.id).HasName("PK_reteresultado").IsClustered();

		    builder.Property(x => x.id).HasColumnName(@"id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(1, 1);
		    builder.Property(x => x.empresaID).HasColumnName(@"empresaID").HasColumnType("int").IsRequired(); 
            builder.Property(x => x.documentID).HasColumnName(@"documentID").HasColumnType("int").IsRequired(); 
            builder.Property(x => x.contratoID).HasColumnName(@"contratoID").HasColumnType("int").IsRequired(); 
            builder.Property(x => x.terceroID).HasColumnName(@"terceroID").HasColumnType("nvarchar(20)").IsRequired().HasMaxLength(20); 
            builder.Property(x => x.procedimiento).HasColumnName(@"procedimiento").HasColumnType("int").IsRequired(); 
            builder.Property(x => x.fecha).HasColumnName(@"fecha").HasColumnType("date").IsRequired(); 
            // A plain int with no relationship configured here, unlike the four foreign keys
            // below.
            builder.Property(x => x.claseretecodigoid).HasColumnName(@"claseretecodigoid").HasColumnType("int").IsRequired(); 
            builder.Property(x => x.detalle).HasColumnName(@"detalle").HasColumnType("nvarchar(400)").IsRequired().HasMaxLength(400);
            // numeric(15,6) keeps six decimals and up to nine integer digits, so 123456789.123456
            // fits but a billion does not.
            builder.Property(x => x.valor).HasColumnName(@"valor").HasColumnType("numeric(15,6)").IsRequired(); 
            builder.Property(x => x.orden).HasColumnName(@"orden").HasColumnType("int").IsRequired(); 

            // All four relationships use ClientSetNull, so the database blocks deleting a
            // contrato, documento, empresa or tercero that still has result rows.
            builder.HasOne(a => a.contrato).WithMany(b => b.reteresultados).HasForeignKey(c => c.contratoID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_reteresultado_contrato");
            // The navigation is named documento, while the key property and its column are named
            // documentID.
            builder.HasOne(a => a.documento).WithMany(b => b.reteresultados).HasForeignKey(c => c.documentID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_reteresultado_document");
            builder.HasOne(a => a.empresa).WithMany(b => b.reteresultados).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_reteresultado_empresa");
            builder.HasOne(a => a.tercero).WithMany(b => b.reteresultados).HasForeignKey(c => c.terceroID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_reteresultado_tercero");
        }
    }
}
