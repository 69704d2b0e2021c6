/*
 * Maps grupoinvenfis to dbo.grupoinvenfis for Entity Framework Core, with a database-generated
 * integer codigo, a required name, and a required empresaID that links each row to an empresa.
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
    /// Unlike grupo, whose codigo is a caller-supplied string, this codigo is an int identity, so
    /// callers leave it unset on insert.
    /// </summary>
    public class grupoinvenfisMap : IEntityTypeConfiguration<grupoinvenfis>
    {
        /// <summary>
        /// The unique index is on nombre alone, not paired with empresaID, so two rows cannot share
        /// a name even under different empresas. ClientSetNull on the empresa link means the
        /// database does no cascading, and its foreign key refuses to delete an empresa that still
        /// has rows here.
        /// </summary>
        public void Configure(EntityTypeBuilder<grupoinvenfis> builder)
        {
            //ToTable - datatable
            builder.ToTable("grupoinvenfis", "dbo");

            //HasKey - primary key 
            builder.HasKey(x => x.codigo)
                   .HasName("PK_grupoinvenfis")
                   .IsClustered();

            // Property - 
            // Identity / AutoNumber
            builder.Property(x => x.codigo)
                   .HasColumnName("codigo")
                   .HasColumnType("int")
                   .IsRequired()
                   .UseIdentityColumn( 1, 1)
                   .ValueGeneratedOnAdd();
            // Property - 
            builder.Property(x => x.nombre)
                   .HasColumnName("nombre")
                   .HasColumnType("nvarchar(50)")
                   .HasMaxLength(50)
                   .IsRequired();
            // Property - 
            builder.Property(x => x.empresaID)
                   .HasColumnName("empresaID")
                   .HasColumnType("int")
                   .IsRequired();


            // Relationship - one to many

            builder.HasOne(a => a.empresa)
                    .WithMany( b => b.grupoinvenfis)
                    .HasForeignKey( c => c.empresaID)
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .HasConstraintName("FK_grupoinvenfis_empresa");

            // Index
            builder.HasIndex(x => x.nombre)
                    .HasName("IX_grupoinvenfis_nombre")
                    .IsUnique(true);
                         

        }

    }
}
