/*
 * Tells Entity Framework Core how to store the novedad entity in the th.novedad table. It sets
 * column names, SQL types, lengths and nullability, a clustered identity key, and a unique index
 * over tipo and numero. It also sets up four relationships, two of them to conceptonomina. EF Core
 * calls Configure once while it builds the model.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
	public class novedadMap : IEntityTypeConfiguration<novedad>
	{
		public void Configure(EntityTypeBuilder<novedad> builder)
		{
			builder.ToTable("novedad", "th");
			// The key is clustered on id, so rows are ordered by id. With the identity (1, 1)
			// below, SQL Server assigns 1, 2, 3 and so on, and EF omits id from the INSERT.
			builder.HasKey(x => x.id).HasName("PK_novedad").IsClustered();

			builder.Property(x => x.id).HasColumnName(@"id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(1, 1);
			builder.Property(x => x.tipo).HasColumnName(@"tipo").HasColumnType("nvarchar(3)").IsRequired().HasMaxLength(3);
			builder.Property(x => x.numero).HasColumnName(@"numero").HasColumnType("nvarchar(8)").IsRequired().HasMaxLength(8);
			builder.Property(x => x.contratoID).HasColumnName(@"contratoID").HasColumnType("int").IsRequired();
			builder.Property(x => x.numexterno).HasColumnName(@"numexterno").HasColumnType("nvarchar(20)").IsRequired(false).HasMaxLength(20);
			builder.Property(x => x.fecha).HasColumnName(@"fecha").HasColumnType("date").IsRequired(false);
			builder.Property(x => x.fechafinal).HasColumnName(@"fechafinal").HasColumnType("date").IsRequired(false);
			// numeric(7,4) keeps four decimals and three integer digits, so dias and horas go up
			// to 999.9999. A value such as 1000 is rejected by the database when saved.
			builder.Property(x => x.dias).HasColumnName(@"dias").HasColumnType("numeric(7,4)").IsRequired();
			builder.Property(x => x.horas).HasColumnName(@"horas").HasColumnType("numeric(7,4)").IsRequired();
			builder.Property(x => x.conceptonominaID).HasColumnName(@"conceptonominaID").HasColumnType("nvarchar(3)").IsRequired(false).HasMaxLength(3);
			builder.Property(x => x.conceptonominaID2).HasColumnName(@"conceptonominaID2").HasColumnType("nvarchar(3)").IsRequired(false).HasMaxLength(3);
			builder.Property(x => x.valor).HasColumnName(@"valor").HasColumnType("numeric(15,4)").IsRequired();
			builder.Property(x => x.valor2).HasColumnName(@"valor2").HasColumnType("numeric(15,4)").IsRequired();
			builder.Property(x => x.empresaID).HasColumnName(@"empresaID").HasColumnType("int").IsRequired();

			// Two relationships point at conceptonomina, so each one pairs its own navigation,
			// collection and key column. ClientSetNull puts no cascade on the database constraint.
			// EF only nulls the key on tracked dependents.
			builder.HasOne(a => a.conceptonomina_conceptonominaID).WithMany(b => b.novedades_conceptonominaID).HasForeignKey(c => c.conceptonominaID).HasConstraintName("FK_novedad_conceptonomina").OnDelete(DeleteBehavior.ClientSetNull);
			builder.HasOne(a => a.conceptonomina_conceptonominaID2).WithMany(b => b.novedades_conceptonominaID2).HasForeignKey(c => c.conceptonominaID2).HasConstraintName("FK_novedad_conceptonomina2").OnDelete(DeleteBehavior.ClientSetNull);
			builder.HasOne(a => a.contrato).WithMany(b => b.novedades).HasForeignKey(c => c.contratoID).HasConstraintName("FK_novedad_contrato").OnDelete(DeleteBehavior.ClientSetNull);
			builder.HasOne(a => a.empresa).WithMany(b => b.novedades).HasForeignKey(c => c.empresaID).HasConstraintName("FK_novedad_empresa").OnDelete(DeleteBehavior.ClientSetNull);
			// The pair tipo plus numero may occur once. A second row with the same tipo and numero
			// fails on insert with a unique-key violation.
			builder.HasIndex(x => new { x.tipo, x.numero }).IsUnique(true).HasName("IX_novedad_tipnum");
		}
	}
}
