/*
 * Maps the contratocop entity onto table ph.contratocop for EF Core, which applies Configure while
 * building the model: it sets an identity primary key, each column's SQL type and nullability, and
 * three foreign keys.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using System.Linq.Expressions;
namespace ERP.DAL.Core.Mapping
{
    public class contratocopMap : IEntityTypeConfiguration<contratocop>
    {

	

		public    void Configure(EntityTypeBuilder<contratocop> builder)
        {

            // Table & Schema
			builder.ToTable("contratocop",schema: "ph");
			// Primary Key
			 
			builder.HasKey(x => x.id).HasName("PK_contratocop").IsClustered();




			// Properties
			
            
			
			
			
			builder.Property(x => x.id)
			    .HasColumnName(@"id")
				.HasColumnType(@"int")
			    .IsRequired()
				.ValueGeneratedOnAdd()
				.UseIdentityColumn(seed: 1, increment: 1);
				
			// terceroID is a string key, so the matching tercero key must also be a string that
			// fits in 20 characters.
			builder.Property(x => x.terceroID)
			    .HasColumnName(@"terceroID")
				.HasColumnType(@"nvarchar(20)")
			    .IsRequired()
				.HasMaxLength(20);
				
			builder.Property(x => x.copropiedadID)
			    .HasColumnName(@"copropiedadID")
				.HasColumnType(@"int")
			    .IsRequired();
				
			builder.Property(x => x.fechainicial)
			    .HasColumnName(@"fechainicial")
				.HasColumnType(@"date")
			    .IsRequired();
				
			// fechafinal is the only optional column; every other mapped column is NOT NULL.
			builder.Property(x => x.fechafinal)
			    .HasColumnName(@"fechafinal")
				.HasColumnType(@"date")
			    .IsRequired(false);
				
			builder.Property(x => x.diafacturacion)
			    .HasColumnName(@"diafacturacion")
				.HasColumnType(@"int")
			    .IsRequired();
				
			builder.Property(x => x.empresaID)
			    .HasColumnName(@"empresaID")
				.HasColumnType(@"int")
			    .IsRequired();
				
			
			// With ClientSetNull, the database constraint takes no action on delete, and EF nulls
			// copropiedadID only on tracked rows. Because the column is required, SaveChanges then
			// fails instead of orphaning them.
			builder.HasOne(a => a.copropiedad).WithMany(b => b.contratocops).HasForeignKey(c => c.copropiedadID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_contratocop_copropiedad");
			builder.HasOne(a => a.empresa).WithMany(b => b.contratocops).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_contratocop_empresa");
			builder.HasOne(a => a.tercero).WithMany(b => b.contratocops).HasForeignKey(c => c.terceroID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_contratocop_tercero");
        }

    }

}
