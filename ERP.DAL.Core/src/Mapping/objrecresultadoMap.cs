/*
 * Maps objrecresultado to the dbo.objrecresultado table for Entity Framework Core. Each row ties a
 * cobradorID, a company and a date to two names and the numeric values vrobjetivo, vrcumplido,
 * vrpendiente and pcumplimiento. The id comes from an identity column, and pcumplimiento is left
 * to the database.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
	public class objrecresultadoMap : IEntityTypeConfiguration<objrecresultado>
	{
		public void Configure(EntityTypeBuilder<objrecresultado> builder)
		{
			builder.ToTable("objrecresultado", "dbo");
			builder.HasKey(x => x.id).HasName("PK_objrecresultado").IsClustered();

			builder.Property(x => x.id).HasColumnName(@"id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(1, 1);
			builder.Property(x => x.empresaID).HasColumnName(@"empresaID").HasColumnType("int").IsRequired();
			builder.Property(x => x.cobradorID).HasColumnName(@"cobradorID").HasColumnType("nvarchar(20)").IsRequired().HasMaxLength(20);
			builder.Property(x => x.tipomedida).HasColumnName(@"tipomedida").HasColumnType("nvarchar(50)").IsRequired().HasMaxLength(50);
			builder.Property(x => x.fecha).HasColumnName(@"fecha").HasColumnType("date").IsRequired();
			builder.Property(x => x.nombreobjetivo).HasColumnName(@"nombreobjetivo").HasColumnType("nvarchar(250)").IsRequired().HasMaxLength(250);
			builder.Property(x => x.nombrecumplido).HasColumnName(@"nombrecumplido").HasColumnType("nvarchar(250)").IsRequired().HasMaxLength(250);
			// numeric(15,4) allows eleven integer digits and four decimals, so 99999999999.9999 is
			// the largest value that fits.
			builder.Property(x => x.vrobjetivo).HasColumnName(@"vrobjetivo").HasColumnType("numeric(15,4)").IsRequired();
			builder.Property(x => x.vrcumplido).HasColumnName(@"vrcumplido").HasColumnType("numeric(15,4)").IsRequired();
			builder.Property(x => x.vrpendiente).HasColumnName(@"vrpendiente").HasColumnType("numeric(15,4)").IsRequired();
			// ValueGeneratedOnAddOrUpdate makes EF treat this column as produced by the database
			// on both insert and update. A value set on the entity is not written, and the stored
			// value is read back after SaveChanges.
			builder.Property(x => x.pcumplimiento).HasColumnName(@"pcumplimiento").HasColumnType("numeric(15,4)").IsRequired().ValueGeneratedOnAddOrUpdate();

			builder.HasOne(a => a.empresa).WithMany(b => b.objrecresultados).HasForeignKey(c => c.empresaID).HasConstraintName("FK_objrecresultado_empresa").OnDelete(DeleteBehavior.ClientSetNull);
			// The tercero navigation is loaded through the cobradorID column. The constraint is
			// named as given here, and ClientSetNull leaves the database constraint without a
			// cascade.
			builder.HasOne(a => a.tercero).WithMany(b => b.objrecresultados).HasForeignKey(c => c.cobradorID).HasConstraintName("FK_objrecresultado_vendedor").OnDelete(DeleteBehavior.ClientSetNull);
		}
	}
}
