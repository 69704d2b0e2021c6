/*
 * Maps the artestilo entity onto the dbo.artestilo SQL Server table through Entity Framework
 * Core's fluent API, which runs Configure while the model is being built.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using System.ComponentModel.DataAnnotations.Schema;

namespace ERP.DAL.Core.Mapping
{
    public class artestiloMap : IEntityTypeConfiguration<artestilo>
    {
        public void Configure(EntityTypeBuilder<artestilo> builder)
        {
            builder.ToTable("artestilo", "dbo");
			builder.HasKey(x => x.id).HasName("PK_artestilo").IsClustered(true);
			// This is an identity column with seed 1 and step 1, so the database assigns ids 1, 2,
			// 3 and so on as rows are inserted, and EF reads each new value back into id.
			builder.Property(x => x.id).HasColumnName("id").HasColumnType("bigint").UseIdentityColumn(1, 1).IsRequired(true).ValueGeneratedOnAdd();
			builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired(true);
			builder.Property(x => x.nombre).HasColumnName("nombre").HasColumnType("nvarchar(10)").IsRequired(true).HasMaxLength(10);
			builder.HasOne(a => a.empresa).WithMany(b => b.artestilos).HasForeignKey(c => c.empresaID).HasConstraintName("FK_artestilo_empresa").OnDelete(DeleteBehavior.ClientSetNull);
			// Names are unique per company rather than globally: "A1" may exist under empresaID 1
			// and under 2, but a second "A1" under empresaID 1 is rejected.
			builder.HasIndex(x => new { x.nombre, x.empresaID }).HasName("IX_artestilo_nombre").IsUnique(true);
		
		}
    }
}
