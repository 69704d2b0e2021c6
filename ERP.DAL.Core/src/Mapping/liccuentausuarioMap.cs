/*
 * Maps the liccuentausuario entity to the dbo.liccuentausuario table for EF Core. It sets the key,
 * column names, SQL types, lengths and required flags, and links each row to one tercero through
 * the string key terceroID.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;


namespace ERP.DAL.Core.Mapping
{
	public class liccuentausuarioMap : IEntityTypeConfiguration<liccuentausuario>
	{
		public void Configure(EntityTypeBuilder<liccuentausuario> builder)
		{
		 	builder.ToTable("liccuentausuario", "dbo");

		 	builder.HasKey(x => x.id).HasName("PK_liccuentausuario").IsClustered();
		 	// Identity seed 1, step 1 means the database numbers rows 1, 2, 3 and so on.
		 	// ValueGeneratedOnAdd makes EF Core leave id out of the INSERT and read the generated
		 	// value back into the entity.
		 	builder.Property(x => x.id).HasColumnName("id").HasColumnType("int").ValueGeneratedOnAdd().IsRequired().UseIdentityColumn(1, 1);
		 	builder.Property(x => x.email).HasColumnName("email").HasColumnType("nvarchar(100)").HasMaxLength(100).IsRequired();
		 	builder.Property(x => x.pwd).HasColumnName("pwd").HasColumnType("nvarchar(50)").HasMaxLength(50).IsRequired();
		 	builder.Property(x => x.descripcion).HasColumnName("descripcion").HasColumnType("nvarchar(250)").HasMaxLength(250).IsRequired();
		 	builder.Property(x => x.terceroID).HasColumnName("terceroID").HasColumnType("nvarchar(20)").HasMaxLength(20).IsRequired();

			// Relationships
			builder.HasOne(a => a.tercero).WithMany(b => b.liccuentausuarios).HasForeignKey(c => c.terceroID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_liccuentausuario_tercero");
		}
	}
}
