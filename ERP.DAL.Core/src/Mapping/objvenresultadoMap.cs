/*
 * Maps objvenresultado to the dbo.objvenresultado table for Entity Framework Core. It uses the
 * same column layout as the objrecresultado mapping, but each row is linked to tercero through
 * vendedorID. The id is an identity key, and the database supplies pcumplimiento on every insert
 * and update.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
	public class objvenresultadoMap : IEntityTypeConfiguration<objvenresultado>
	{
		public void Configure(EntityTypeBuilder<objvenresultado> builder)
		{
			builder.ToTable("objvenresultado", "dbo");
			builder.HasKey(x => x.id).HasName("PK_objvenresultado").IsClustered();

			// With ValueGeneratedOnAdd and identity (1, 1), the first saved row gets id 1 and each
			// next row one more. EF leaves the column out of the INSERT and reads the value back.
			builder.Property(x => x.id).HasColumnName(@"id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(1, 1);
			builder.Property(x => x.empresaID).HasColumnName(@"empresaID").HasColumnType("int").IsRequired();
			builder.Property(x => x.vendedorID).HasColumnName(@"vendedorID").HasColumnType("nvarchar(20)").IsRequired().HasMaxLength(20);
			builder.Property(x => x.tipomedida).HasColumnName(@"tipomedida").HasColumnType("nvarchar(50)").IsRequired().HasMaxLength(50);
			builder.Property(x => x.fecha).HasColumnName(@"fecha").HasColumnType("date").IsRequired();
			builder.Property(x => x.nombreobjetivo).HasColumnName(@"nombreobjetivo").HasColumnType("nvarchar(250)").IsRequired().HasMaxLength(250);
			builder.Property(x => x.nombrecumplido).HasColumnName(@"nombrecumplido").HasColumnType("nvarchar(250)").IsRequired().HasMaxLength(250);
			builder.Property(x => x.vrobjetivo).HasColumnName(@"vrobjetivo").HasColumnType("numeric(15,4)").IsRequired();
			builder.Property(x => x.vrcumplido).HasColumnName(@"vrcumplido").HasColumnType("numeric(15,4)").IsRequired();
			builder.Property(x => x.vrpendiente).HasColumnName(@"vrpendiente").HasColumnType("numeric(15,4)").IsRequired();
			// EF never sends pcumplimiento in an INSERT or UPDATE. After SaveChanges it reloads
			// the value the database produced, so edits to this property on the entity are lost.
			builder.Property(x => x.pcumplimiento).HasColumnName(@"pcumplimiento").HasColumnType("numeric(15,4)").IsRequired().ValueGeneratedOnAddOrUpdate();

			builder.HasOne(a => a.empresa).WithMany(b => b.objvenresultados).HasForeignKey(c => c.empresaID).HasConstraintName("FK_objvenresultado_empresa").OnDelete(DeleteBehavior.ClientSetNull);
			// vendedorID is the required foreign key into tercero, and deleting a tercero is not
			// cascaded by the database.
			builder.HasOne(a => a.tercero).WithMany(b => b.objvenresultados).HasForeignKey(c => c.vendedorID).HasConstraintName("FK_objvenresultado_vendedor").OnDelete(DeleteBehavior.ClientSetNull);
		}
	}
}
