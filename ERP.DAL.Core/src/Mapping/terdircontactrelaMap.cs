using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    /// <summary>
    /// Clase para el mapping <see cref="terdircontactrela"/> en Entity Framework
    /// </summary>
    public class terdircontactrelaMap : IEntityTypeConfiguration<terdircontactrela>
    {
        /// <summary>
        /// Método que realiza el Mapping de la entidad
        /// </summary>        
        public void Configure(EntityTypeBuilder<terdircontactrela> builder)
        {
            //Nombre de la tabla a la que esta relacionada la entidad.
            builder.ToTable("terdircontactrela", "dbo");

            //Se define la clave primaria de la tabla.
            builder.HasKey(x => x.id)
             .HasName("PK_terdircontactrela");

            //Se define el mapping de las columnas de la entidad
            builder.Property(x => x.id)
             .IsRequired()
             .HasColumnName("id")
             .HasColumnType("bigint")
             .ValueGeneratedOnAdd()
             .UseIdentityColumn();

            // Both link columns are required bigint values. The relationships set no cascade, so a
            // partner or address/contact base row that still has links here cannot be deleted.
            builder.Property(x => x.tercerobaseID)
             .IsRequired()
             .HasColumnName("tercerobaseID")
             .HasColumnType("bigint");

            // The index on this column pair is not unique, so the same partner and address pair
            // can be stored more than once. The index also serves lookups by tercerobaseID alone.
            builder.Property(x => x.dircontactbaseID)
             .IsRequired()
             .HasColumnName("dircontactbaseID")
             .HasColumnType("bigint");

            // Required bits, so every link row carries both flags and neither is ever null.
            builder.Property(x => x.esdireccion)
             .IsRequired()
             .HasColumnName("esdireccion")
             .HasColumnType("bit");
            builder.Property(x => x.esprincipal)
             .IsRequired()
             .HasColumnName("esprincipal")
             .HasColumnType("bit");



            // Creación de índices para la entidad terdircontactrela  //
             builder.HasIndex(x => new { x.tercerobaseID, x.dircontactbaseID })
                .HasName("IX_terdircontactrela_terdirbaseID");

            //Creación de la relación con la entidad target
            builder.HasOne(a => a.dircontactbase)
                    .WithMany(b => b.terdircontactrelas)
                    .HasForeignKey(c => c.dircontactbaseID)
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .HasConstraintName("FK_terdircontactrela_dircontactbase");

            //Creación de la relación con la entidad target
            builder.HasOne(a => a.tercerobase)
                    .WithMany(b => b.terdircontactrelas)
                    .HasForeignKey(c => c.tercerobaseID)
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .HasConstraintName("FK_terdircontactrela_tercerobase");

        }

        }

}
