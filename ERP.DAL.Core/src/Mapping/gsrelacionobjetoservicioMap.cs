/*
 * Maps service-object relation rows to dbo.gsrelacionobjetoservicio. Each row has an identity key,
 * required links to company and service object, and an optional link to an inventory dimension.
 * Uniqueness is enforced over serial, related table and company together.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class gsrelacionobjetoservicioMap : IEntityTypeConfiguration<ERP.Entities.gsrelacionobjetoservicio>
    {
        public void Configure(EntityTypeBuilder<ERP.Entities.gsrelacionobjetoservicio> builder)
        {
            builder.ToTable("gsrelacionobjetoservicio", "dbo");
            builder.HasKey(x => x.id).IsClustered().HasName("PK_gsrelacionobjetoservicio");
			
			// This is an identity column, so the database assigns the id on insert and EF reads it
			// back.
			builder.Property(x => x.id).HasColumnName("id").HasColumnType("bigint").IsRequired().UseIdentityColumn().ValueGeneratedOnAdd();
			builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();
			builder.Property(x => x.serie).HasColumnName("serie").HasColumnType("nvarchar(10)").IsRequired().HasMaxLength(10);
			builder.Property(x => x.objetoservicioID).HasColumnName("objetoservicioID").HasColumnType("bigint").IsRequired();
			builder.Property(x => x.tablarela).HasColumnName("tablarela").HasColumnType("int").IsRequired();
			builder.Property(x => x.llaverela).HasColumnName("llaverela").HasColumnType("nvarchar(10)").IsRequired().HasMaxLength(10);
			// This is the only nullable foreign key in the mapping, so a row may exist without an
			// inventory dimension.
			builder.Property(x => x.inventdimID).HasColumnName("inventdimID").HasColumnType("bigint").IsRequired(false);
			
			builder.HasOne<ERP.Entities.empresa>(a => a.empresa).WithMany(b => (System.Collections.Generic.IEnumerable<ERP.Entities.gsrelacionobjetoservicio>)b.gsrelacionobjetoservicios).HasForeignKey(c=> c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_gsrelacionobjetoservicio_empresa");
			builder.HasOne(a => a.gsobjetoservicio).WithMany(b => b.gsrelacionobjetoservicios).HasForeignKey(c => c.objetoservicioID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_gsrelacionobjetoservicio_gsobjetoservicio");
			// Because inventdimID is nullable, ClientSetNull lets EF clear it on tracked rows when
			// their dimension is deleted. The required links above instead make the database
			// reject deletes while rows still point at them.
			builder.HasOne(a => a.inventdim).WithMany(b => b.gsrelacionobjetoservicios).HasForeignKey(c => c.inventdimID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_gsrelacionobjetoservicio_inventdim");
			
			// A serial may appear once per related table per company. Serial "A1" with tablarela 1
			// and with tablarela 2 is allowed, but a second ("A1", 1) in the same company is not.
			builder.HasIndex(x => new
				{
					x.serie, x.tablarela, x.empresaID
				}).HasName("IX_gsrelacionobjetoservicio_serie")
				.IsUnique();
        }
    }
}
