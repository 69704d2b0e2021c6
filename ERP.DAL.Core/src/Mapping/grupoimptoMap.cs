/*
 * Maps the grupoimpto entity to the dbo.grupoimpto table for Entity Framework Core, with a
 * database-generated integer key, a required name that must be unique, and four optional audit
 * columns.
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
    /// Declares no relationships here; the link to its detail rows is configured from the dependent
    /// side in grupoimptodetalleMap.
    /// </summary>
    public class grupoimptoMap : IEntityTypeConfiguration<grupoimpto>
    {
        /// <summary>
        /// Id is an identity column that starts at 1 and steps by 1, so inserts leave it to the
        /// database and EF reads the new value back after SaveChanges. The unique index on nombre
        /// makes the database reject a second row with the same name, which shows up as a
        /// DbUpdateException on save.
        /// </summary>
        public void Configure(EntityTypeBuilder<grupoimpto> builder)
        {
            //ToTable - datatable
            builder.ToTable("grupoimpto", "dbo");

            //HasKey - primary key 
            builder.HasKey(x => x.Id)
                   .HasName("PK_grupoimpto")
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
            builder.Property(x => x.nombre)
                   .HasColumnName("nombre")
                   .HasColumnType("nvarchar(300)")
                   .HasMaxLength(300)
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


            // Index
            builder.HasIndex(x => x.nombre)
                    .HasName("IX_grupoimpto_nombre")
                    .IsUnique(true);
                         

        }

    }
}
