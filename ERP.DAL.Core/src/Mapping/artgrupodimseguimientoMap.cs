/*
 * Maps the artgrupodimseguimiento entity onto the dbo.artgrupodimseguimiento table for Entity
 * Framework Core. It sets the identity key, column types and lengths, a required link to empresa
 * that does not cascade on delete, and a lookup index on nombre with empresaID.
 */
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
	public class artgrupodimseguimientoMap : IEntityTypeConfiguration<artgrupodimseguimiento>
		{
	
			public void Configure(EntityTypeBuilder<artgrupodimseguimiento> builder)
		{
			// Table & Column Mappings
			builder.ToTable("artgrupodimseguimiento", "dbo");

					//PK
			builder.HasKey(x => x.id)
			  .HasName("PK_artgrupodimseguimiento")
			  .IsClustered();

			// The database assigns this bigint identity on insert, starting at 1 and stepping by
			// 1, so new entities leave id unset.
			builder.Property(x => x.id)
			  .HasColumnName("id")
			  .HasColumnType("bigint")
			  .IsRequired()
			  .ValueGeneratedOnAdd()
			  .UseIdentityColumn(1L, 1);
			// empresaID is the required foreign key to empresa. Because of NoAction, an empresa
			// that still has rows here cannot be deleted.
			builder.Property(x => x.empresaID)
			  .HasColumnName("empresaID")
			  .HasColumnType("int")
			  .IsRequired();
			// nombre is capped at 10 characters. Its index with empresaID is not unique, so the
			// same nombre can repeat within one empresaID.
			builder.Property(x => x.nombre)
			  .HasColumnName("nombre")
			  .HasColumnType("nvarchar(10)")
			  .IsRequired()
				.HasMaxLength(10);
			builder.Property(x => x.descripcion)
			  .HasColumnName("descripcion")
			  .HasColumnType("nvarchar(60)")
			  .IsRequired()
				.HasMaxLength(60);
					// Foreign Keys
			builder.HasOne(a => a.empresa)
			   .WithMany(b => b.artgrupodimseguimientos)
			   .HasForeignKey(c => c.empresaID)
			   .HasConstraintName("FK_artgrupodimseguimiento_empresa")
			   .OnDelete(DeleteBehavior.NoAction);

					//Indexes
			builder.HasIndex(x=>new{x.nombre,x.empresaID }).HasName("IX_artgrupodimseguimiento_nombre");
		}
	}
}
