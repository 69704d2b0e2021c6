/*
 * Maps the service order entity to dbo.gspedidoservicio for Entity Framework Core. It sets the key
 * and column types, adds required links to company, postal address and customer, and makes the
 * order number unique within each company. EF Core calls Configure once while building the model.
 * InitializePartial runs last, so its exclusions apply on top of the properties mapped above.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class gspedidoservicioMap : IEntityTypeConfiguration<ERP.Entities.gspedidoservicio>
    {
        public void Configure(EntityTypeBuilder<ERP.Entities.gspedidoservicio> builder)
        {
            builder.ToTable("gspedidoservicio", "dbo");
            builder.HasKey(x => x.id).IsClustered().HasName("PK_gspedidoservicio");
			
			// The id comes from a SQL Server identity column, so new rows should leave it unset.
			// EF reads the generated value back after the insert.
			builder.Property(x => x.id).HasColumnName("id").HasColumnType("bigint").IsRequired().UseIdentityColumn().ValueGeneratedOnAdd();
			builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();
			builder.Property(x => x.numero).HasColumnName("numero").HasColumnType("nvarchar(10)").IsRequired().HasMaxLength(10);
			builder.Property(x => x.idexterno).HasColumnName("idexterno").HasColumnType("bigint").IsRequired(false);
			builder.Property(x => x.clienteID).HasColumnName("clienteID").HasColumnType("nvarchar(20)").IsRequired().HasMaxLength(20);
			builder.Property(x => x.observacion).HasColumnName("observacion").HasColumnType("nvarchar(60)").IsRequired().HasMaxLength(60);
			builder.Property(x => x.direccionpostalservID).HasColumnName("direccionpostalservID").HasColumnType("bigint").IsRequired();
			builder.Property(x => x.registrado).HasColumnName("registrado").HasColumnType("bit").IsRequired();
			builder.Property(x => x.integrado).HasColumnName("integrado").HasColumnType("bit").IsRequired();
			
			// ClientSetNull gives the database constraint no cascade action. Deleting an address,
			// company or customer that orders here still reference is therefore rejected until
			// those orders are removed or repointed.
			builder.HasOne(a => a.direccionpostal).WithMany(b => b.gspedidoservicios).HasForeignKey(c => c.direccionpostalservID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_gspedidoservicio_direccionpostal");
			builder.HasOne<ERP.Entities.empresa>(a => a.empresa).WithMany(b => (System.Collections.Generic.IEnumerable<ERP.Entities.gspedidoservicio>)b.gspedidoservicios).HasForeignKey(c=> c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_gspedidoservicio_empresa");
			builder.HasOne(a => a.tercero).WithMany(b => b.gspedidoservicios).HasForeignKey(c => c.clienteID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_gspedidoservicio_tercerocliente");
			
			// Order numbers may repeat across companies but not within one. Companies 1 and 2 may
			// both hold "0001", but a second "0001" for company 1 fails on save.
			builder.HasIndex(x => new
				{
					x.empresaID, x.numero
				}).HasName("IX_pedidoservicio_numero")
				.IsUnique();
            
            InitializePartial(builder);
        }
        
        private void InitializePartial(EntityTypeBuilder<ERP.Entities.gspedidoservicio> builder) {
           // An ignored navigation gets no column or relationship, so whatever this collection
           // holds is never loaded or saved by EF.
           builder.Ignore(t => t.gsitrelacionobjetosservicios);
        }
    }
}
