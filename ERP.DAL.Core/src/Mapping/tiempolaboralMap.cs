using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    /// <summary>
    /// Clase para el mapping <see cref="tiempolaboral"/> en Entity Framework
    /// </summary>
    public class tiempolaboralMap : IEntityTypeConfiguration<tiempolaboral>
    {
        /// <summary>
        /// Método que realiza el Mapping de la entidad
        /// </summary>        
        public void Configure(EntityTypeBuilder<tiempolaboral> builder)
        {
            //Nombre de la tabla a la que esta relacionada la entidad.
            builder.ToTable("tiempolaboral", "th");

            //Se define la clave primaria de la tabla.
            builder.HasKey(x => x.id)
             .HasName("PK_tiempolaboral")
            .IsClustered();

            //Se define el mapping de las columnas de la entidad
            builder.Property(x => x.id)
             .IsRequired()
             .HasColumnName("id")
             .HasColumnType("int")
             .ValueGeneratedOnAdd()
             .UseIdentityColumn();

            // numeric(28,13) keeps 13 decimals and 15 integer digits, so values stay below 10^15.
            // For example, a month of 30 days is stored as 30.0000000000000.
            builder.Property(x => x.diasmeslaboral)
             .IsRequired()
             .HasColumnName("diasmeslaboral")
             .HasColumnType("numeric(28,13)");

            builder.Property(x => x.horasmeslaboral)
             .IsRequired()
             .HasColumnName("horasmeslaboral")
             .HasColumnType("numeric(28,13)");

            builder.Property(x => x.horasturnolaboralapagar)
             .IsRequired()
             .HasColumnName("horasturnolaboralapagar")
             .HasColumnType("numeric(28,13)");

            // The date type drops the time of day, so a DateTime of 14:30 reads back as midnight.
            builder.Property(x => x.fechaini)
             .IsRequired()
             .HasColumnName("fechaini")
             .HasColumnType("date");

            builder.Property(x => x.fechafin)
             .IsRequired()
             .HasColumnName("fechafin")
             .HasColumnType("date");

            builder.Property(x => x.empresaID)
             .IsRequired()
             .HasColumnName("empresaID")
             .HasColumnType("int");

            // Required and without cascade, so an area or company still referenced here cannot be
            // deleted first.
            builder.Property(x => x.areadatosID)
             .IsRequired()
             .HasColumnName("areadatosID")
             .HasColumnType("int");

            // The database fills this column on insert and update. EF reads it back after each
            // save and does not write a value set in code. It may be null and allows 28 integer
            // digits with 10 decimals.
            builder.Property(x => x.horasturnolaboral)
             .IsRequired(false)
             .HasColumnName("horasturnolaboral")
             .HasColumnType("numeric(38,10)")
             .ValueGeneratedOnAddOrUpdate();



            //Creación de la relación con la entidad target
            builder.HasOne(a => a.areadatos)
                    .WithMany(b => b.tiempolaborales)
                    .HasForeignKey(c => c.areadatosID)
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .HasConstraintName("FK_tiempolaboral_areadatos");

            //Creación de la relación con la entidad target
            builder.HasOne(a => a.empresa)
                    .WithMany(b => b.tiempolaborales)
                    .HasForeignKey(c => c.empresaID)
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .HasConstraintName("FK_tiempolaboral_empresa");

        }

        }

}
