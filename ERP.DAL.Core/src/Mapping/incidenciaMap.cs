/*
 * Maps the incidencia entity to crm.incidencia for Entity Framework Core. Configure sets a key the
 * caller supplies, text, flag and date columns with their lengths and nullability, and three
 * links: an optional contacto, an optional tercero through clienteID, and a one-to-one crmentidad
 * that shares the incidencia's id. Because id is both the key and the link, an incidencia row can
 * exist only for a crmentidad with the same id.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping {
	/// <summary>
	/// Table: incidencia
	/// Primary Key: (id)
	/// Navigation Properties:
	///   - contacto (many-to-one, FK_incidencia_contacto, optional)
	///   - crmentidad (one-to-one, FK_incidencia_crmentidad, required)
	///   - tercero (many-to-one, FK_incidencia_tercero, optional)
	/// </summary>
	public class incidenciaMap : IEntityTypeConfiguration<incidencia> {
		public void Configure(EntityTypeBuilder<incidencia> builder) {
			builder.ToTable("incidencia", "crm");

			// Primary Key (clustered)
			builder.HasKey(x => x.id)
				.HasName("PK_incidencia")
				.IsClustered(true);

		// The database never generates this value, so the caller must set id before saving. It
		// must be the id of the matching crmentidad, because the one-to-one link below reads its
		// key from this column.
		builder.Property(x => x.id)
			.HasColumnName(@"id")
			.HasColumnType("int")
			.IsRequired()
			.ValueGeneratedNever();

		// A text foreign key of up to 20 characters to tercero. It is NULL when the incidencia has
		// no client.
		builder.Property(x => x.clienteID)
			.HasColumnName(@"clienteID")
			.HasColumnType("nvarchar(20)")
			.IsRequired(false)
			.HasMaxLength(20);

		builder.Property(x => x.prioridad)
			.HasColumnName(@"prioridad")
			.HasColumnType("nvarchar(20)")
			.IsRequired()
			.HasMaxLength(20);

		builder.Property(x => x.urgencia)
			.HasColumnName(@"urgencia")
			.HasColumnType("nvarchar(20)")
			.IsRequired()
			.HasMaxLength(20);

		builder.Property(x => x.estado)
			.HasColumnName(@"estado")
			.HasColumnType("nvarchar(100)")
			.IsRequired()
			.HasMaxLength(100);

		builder.Property(x => x.categoria)
			.HasColumnName(@"categoria")
			.HasColumnType("nvarchar(20)")
			.IsRequired()
			.HasMaxLength(20);

		builder.Property(x => x.titulo)
			.HasColumnName(@"titulo")
			.HasColumnType("nvarchar(255)")
			.IsRequired()
			.HasMaxLength(255);

		// nvarchar(max) has no length limit, so no HasMaxLength is set.
		builder.Property(x => x.solucion)
			.HasColumnName(@"solucion")
			.HasColumnType("nvarchar(max)")
			.IsRequired(false);

		builder.Property(x => x.horas)
			.HasColumnName(@"horas")
			.HasColumnType("int")
			.IsRequired(false);

		builder.Property(x => x.dias)
			.HasColumnName(@"dias")
			.HasColumnType("int")
			.IsRequired(false);

		builder.Property(x => x.contactoID)
			.HasColumnName(@"contactoID")
			.HasColumnType("int")
			.IsRequired(false);

		builder.Property(x => x.notificado)
			.HasColumnName(@"notificado")
			.HasColumnType("bit")
			.IsRequired();

		builder.Property(x => x.ultfechanotifica)
			.HasColumnName(@"ultfechanotifica")
			.HasColumnType("datetime")
			.IsRequired(false);

		builder.Property(x => x.tagdefc)
			.HasColumnName(@"tagdefc")
			.HasColumnType("nvarchar(200)")
			.IsRequired(false)
			.HasMaxLength(200);

		builder.Property(x => x.tagdefp)
			.HasColumnName(@"tagdefp")
			.HasColumnType("nvarchar(200)")
			.IsRequired(false)
			.HasMaxLength(200);

		builder.Property(x => x.contactoc)
			.HasColumnName(@"contactoc")
			.HasColumnType("nvarchar(100)")
			.IsRequired(false)
			.HasMaxLength(100);

		// Unlike solucion, this column is required. Each row needs a resolucion of at most 100
		// characters even when no solucion text is stored.
		builder.Property(x => x.resolucion)
			.HasColumnName(@"resolucion")
			.HasColumnType("nvarchar(100)")
			.IsRequired()
			.HasMaxLength(100);

		builder.Property(x => x.version)
			.HasColumnName(@"version")
			.HasColumnType("nvarchar(6)")
			.IsRequired(false)
			.HasMaxLength(6);

			// Relationships
		builder.HasOne<contacto>(a => a.contacto)
			.WithMany(b => b.incidencias)
			.HasForeignKey(c => c.contactoID)
			.HasConstraintName("FK_incidencia_contacto")
			.OnDelete(DeleteBehavior.ClientSetNull);

		// HasForeignKey<incidencia> makes incidencia the dependent side of the one-to-one, with
		// its own id as the foreign key to crmentidad.
		builder.HasOne<crmentidad>(a => a.crmentidad)
			.WithOne(b => b.incidencia)
			.HasForeignKey<incidencia>(c => c.id)
			.HasConstraintName("FK_incidencia_crmentidad")
			.OnDelete(DeleteBehavior.ClientSetNull);

		// clienteID is text, so the tercero key it points to must also be text for this link to
		// map.
		builder.HasOne<tercero>(a => a.tercero)
			.WithMany(b => b.incidencias)
			.HasForeignKey(c => c.clienteID)
			.HasConstraintName("FK_incidencia_tercero")
			.OnDelete(DeleteBehavior.ClientSetNull);
		}
	}

}
