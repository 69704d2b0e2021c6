using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    /// <summary>
    /// Clase para el mapping <see cref="tergrupo"/> en Entity Framework
    /// </summary>
    public class tergrupoMap : IEntityTypeConfiguration<tergrupo>
    {
        /// <summary>
        /// Método que realiza el Mapping de la entidad
        /// </summary>        
        public void Configure(EntityTypeBuilder<tergrupo> builder)
        {
            //Nombre de la tabla a la que esta relacionada la entidad.
            builder.ToTable("tergrupo", "dbo");

            //Se define la clave primaria de la tabla.
            builder.HasKey(x => x.id)
             .HasName("PK_tergrupo")
            .IsClustered();

            //Se define el mapping de las columnas de la entidad
            builder.Property(x => x.id)
             .IsRequired()
             .HasColumnName("id")
             .HasColumnType("int")
             .ValueGeneratedOnAdd()
             .UseIdentityColumn();
            // The partner key allows up to 20 characters and the group key up to 8. The unique
            // index on this pair lets a partner join a group only once across all companies, since
            // empresaID is not part of it. A duplicate insert fails on save.
            builder.Property(x => x.terceroID)
             .IsRequired()
             .HasColumnName("terceroID")
             .HasColumnType("nvarchar(20)")
             .HasMaxLength(20);

            builder.Property(x => x.grupoterID)
             .IsRequired()
             .HasColumnName("grupoterID")
             .HasColumnType("nvarchar(8)")
             .HasMaxLength(8);

            builder.Property(x => x.predet)
             .IsRequired()
             .HasColumnName("predet")
             .HasColumnType("bit");

            // Null is allowed. SQL Server datetime starts in 1753 and rounds to about 3
            // milliseconds, so DateTime.MinValue cannot be stored. Times read back may differ
            // slightly from those written.
            builder.Property(x => x.fupdate)
             .IsRequired(false)
             .HasColumnName("fupdate")
             .HasColumnType("datetime");
            builder.Property(x => x.secundario)
             .IsRequired()
             .HasColumnName("secundario")
             .HasColumnType("bit");

            // No relationship cascades, so a company, group or partner with rows here cannot be
            // deleted until those rows are removed.
            builder.Property(x => x.empresaID)
             .IsRequired()
             .HasColumnName("empresaID")
             .HasColumnType("int");



            // Creación de índices para la entidad tergrupo  //
             builder.HasIndex(x => new { x.terceroID, x.grupoterID })
                 .IsUnique()
                .HasName("IX_tergrupo_grupoter");

            //Creación de la relación con la entidad target
            builder.HasOne(a => a.empresa)
                    .WithMany(b => b.tergrupos)
                    .HasForeignKey(c => c.empresaID)
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .HasConstraintName("FK_tergrupo_empresa");

            //Creación de la relación con la entidad target
            builder.HasOne(a => a.grupoter)
                    .WithMany(b => b.tergrupos)
                    .HasForeignKey(c => c.grupoterID)
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .HasConstraintName("FK_tergrupo_grupoter");

            //Creación de la relación con la entidad target
            builder.HasOne(a => a.tercero)
                    .WithMany(b => b.tergrupos)
                    .HasForeignKey(c => c.terceroID)
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .HasConstraintName("FK_tergrupo_tercero");

        }

        }

}
