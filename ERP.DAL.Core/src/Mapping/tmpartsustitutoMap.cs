/*
 * Maps tmpartsustituto to dbo.tmpartsustituto as a standalone table with an identity key. It has
 * no navigation or foreign key, so the database does not check articuloID or sustitutoID against
 * any other table.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{ 
    public class tmpartsustitutoMap : IEntityTypeConfiguration<tmpartsustituto>
    {
        public void Configure(EntityTypeBuilder<tmpartsustituto> builder)
        {
            builder.ToTable("tmpartsustituto", "dbo");

            builder.HasKey(x => x.id).HasName("PK_tmpartsustituto").IsClustered(true);

            //COlumnas
            builder.Property(x => x.id).HasColumnName("id").HasColumnType("int").IsRequired(true).ValueGeneratedOnAdd().UseIdentityColumn(1, 1);
            
            // articuloID allows 35 characters but sustitutoID only 20. A 30-character code
            // therefore fits the first column and not the second.
            builder.Property(x => x.articuloID).HasColumnName("articuloID").HasColumnType("nvarchar(35)").IsRequired(true).HasMaxLength(35);
            
            builder.Property(x => x.sustitutoID).HasColumnName("sustitutoID").HasColumnType("nvarchar(20)").IsRequired(true).HasMaxLength(20);
            
            builder.Property(x => x.sku).HasColumnName("sku").HasColumnType("bigint").IsRequired(false);
            
            builder.Property(x => x.nombre).HasColumnName("nombre").HasColumnType("nvarchar(254)").IsRequired(true).HasMaxLength(254);
            
            // numeric(15,4) keeps 11 digits before the point and 4 after, as in 12345678901.2345.
            // Both valorventa columns may be null, while nombre may not.
            builder.Property(x => x.valorventa1).HasColumnName("valorventa1").HasColumnType("numeric(15,4)").IsRequired(false);
            
            builder.Property(x => x.valorventa2).HasColumnName("valorventa2").HasColumnType("numeric(15,4)").IsRequired(false);
            
        }
    }
}
