/*
 * Maps grupopromo to dbo.grupopromo for Entity Framework Core: an identity id, a required name of
 * up to 100 characters, an activo flag, an optional two-character basepuntos code, a required
 * empresaID and the nullable audit columns, linked to empresa through its grupopromos collection.
 */
#region

using System.Data.Common;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using System.ComponentModel.DataAnnotations.Schema;
using ERP.Entities;


#endregion

namespace ERP.DAL.Core.Mapping
{
    /// <summary>
    /// Stateless configuration; unlike grupoimpto and grupoinvenfis, it declares no index on
    /// nombre, so this mapping allows duplicate names.
    /// </summary>
    public class grupopromoMap : IEntityTypeConfiguration<grupopromo>
    {
        /// <summary>
        /// activo is a non-nullable bit, so every row stores a value for it. basepuntos is nullable
        /// and holds at most 2 characters, so a longer value fails when saved to the column. The
        /// empresa relationship uses ClientSetNull, which gives a foreign key without cascade: the
        /// database will not delete an empresa that grupopromo rows still reference, and EF does
        /// not remove these rows for it.
        /// </summary>
        public void Configure(EntityTypeBuilder<grupopromo> builder)
        {
            //ToTable - datatable
            builder.ToTable("grupopromo", "dbo");

            //HasKey - primary key 
            builder.HasKey(x => x.id)
                   .HasName("PK_grupopromo")
                   .IsClustered();

            // Property - 
            // Identity / AutoNumber
            builder.Property(x => x.id)
                   .HasColumnName("id")
                   .HasColumnType("int")
                   .IsRequired()
                   .UseIdentityColumn( 1, 1)
                   .ValueGeneratedOnAdd();
            // Property - 
            builder.Property(x => x.nombre)
                   .HasColumnName("nombre")
                   .HasColumnType("nvarchar(100)")
                   .HasMaxLength(100)
                   .IsRequired();
            // Property - 
            builder.Property(x => x.activo)
                   .HasColumnName("activo")
                   .HasColumnType("bit")
                   .IsRequired();
            // Property - 
            builder.Property(x => x.basepuntos)
                   .HasColumnName("basepuntos")
                   .HasColumnType("nvarchar(2)")
                   .HasMaxLength(2)
                   .IsRequired(false);
            // Property - 
            builder.Property(x => x.empresaID)
                   .HasColumnName("empresaID")
                   .HasColumnType("int")
                   .IsRequired();
            // Property - 
            builder.Property(x => x.creadopor)
                   .HasColumnName("creadopor")
                   .HasColumnType("nvarchar(25)")
                   .HasMaxLength(25)
                   .IsRequired(false);
            // Property - 
            builder.Property(x => x.fcreo)
                   .HasColumnName("fcreo")
                   .HasColumnType("datetime")
                   .IsRequired(false);
            // Property - 
            builder.Property(x => x.modifipor)
                   .HasColumnName("modifipor")
                   .HasColumnType("nvarchar(25)")
                   .HasMaxLength(25)
                   .IsRequired(false);
            // Property - 
            builder.Property(x => x.fupdate)
                   .HasColumnName("fupdate")
                   .HasColumnType("datetime")
                   .IsRequired(false);


            // Relationship - one to many

            builder.HasOne(a => a.empresa)
                    .WithMany( b => b.grupopromos)
                    .HasForeignKey( c => c.empresaID)
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .HasConstraintName("FK_grupopromo_empresa");
                         

        }

    }
}
