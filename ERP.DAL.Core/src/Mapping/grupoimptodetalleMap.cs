/*
 * Maps grupoimptodetalle, a row that pairs one grupoimpto with one imptoimpuesto, to
 * dbo.grupoimptodetalle. Besides the identity key and the audit columns, it declares a required
 * foreign key to each side and a unique index over the pair, so each group lists a given impuesto
 * at most once.
 */
#region

using System;
using System.Data.Common;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using System.ComponentModel.DataAnnotations.Schema;
using ERP.Entities;


#endregion

namespace ERP.DAL.Core.Mapping
{
    /// <summary>
    /// Stateless configuration, and the only one among these mappings that sets up the relationship
    /// between grupoimpto and its detail rows.
    /// </summary>
    public class grupoimptodetalleMap : IEntityTypeConfiguration<grupoimptodetalle>
    {
        /// <summary>
        /// The grupoimpto relationship sets no OnDelete, so EF Core's cascade-delete convention
        /// applies to this required int key, and removing a grupoimpto removes its detail rows. The
        /// imptoimpuesto side uses ClientSetNull, which creates no cascade in the database, so the
        /// database will not delete an imptoimpuesto that detail rows still reference. Despite its
        /// name, the index covers both columns: the pair (grupoimptoID 3, imptoimpuestoID 7) may
        /// exist once, while (4, 7) is still allowed.
        /// </summary>
        public void Configure(EntityTypeBuilder<grupoimptodetalle> builder)
        {
            //ToTable - datatable
            builder.ToTable("grupoimptodetalle", "dbo");

            //HasKey - primary key 
            builder.HasKey(x => x.Id)
                   .HasName("PK_grupoimptodetalle")
                   .IsClustered();

            // Property - 
            // Identity / AutoNumber
            builder.Property(x => x.Id)
                   .HasColumnName("Id")
                   .HasColumnType("int")
                   .IsRequired()
                   .UseIdentityColumn( 1, 1)
                   .ValueGeneratedOnAdd();
            // Property - 
            builder.Property(x => x.grupoimptoID)
                   .HasColumnName("grupoimptoID")
                   .HasColumnType("int")
                   .IsRequired();
            // Property - 
            builder.Property(x => x.imptoimpuestoID)
                   .HasColumnName("imptoimpuestoID")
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

            builder.HasOne(a => a.grupoimpto)
                    .WithMany( b => b.grupoimptodetalles)
                    .HasForeignKey( c => c.grupoimptoID)
                    .HasConstraintName("FK_grupoimptodetalle_grupoimpto");

            // Relationship - one to many

            builder.HasOne(a => a.imptoimpuesto)
                    .WithMany( b => b.grupoimptodetalles)
                    .HasForeignKey( c => c.imptoimpuestoID)
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .HasConstraintName("FK_grupoimptodetalle_imptoimpuesto");

            // Index
            builder.HasIndex(x => new {grupoimptoID = x.grupoimptoID , imptoimpuestoID = x.imptoimpuestoID})
                    .HasName("IXU_grupoimptodetalle_imptoimpuestoID")
                    .IsUnique(true);
                         

        }

    }
}
