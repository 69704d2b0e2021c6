/*
 * Maps tmpcartera to dbo.tmpcartera, a standalone table with an identity key and no relationships,
 * so clienteID and vendedorID are unchecked strings. Each row holds tipo and numero, two dates
 * kept as text, and required total, subtotal and iva amounts. It also holds an optional recaudo
 * amount and four optional pairs of a day count and a discount amount.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{ 
    public class tmpcarteraMap : IEntityTypeConfiguration<tmpcartera>
    {
        public void Configure(EntityTypeBuilder<tmpcartera> builder)
        {
            builder.ToTable("tmpcartera", "dbo");

            builder.HasKey(x => x.id).HasName("PK_tmpcartera").IsClustered(true);

            //COlumnas
            builder.Property(x => x.id).HasColumnName("id").HasColumnType("int").IsRequired(true).ValueGeneratedOnAdd().UseIdentityColumn(1, 1);
            
            builder.Property(x => x.clienteID).HasColumnName("clienteID").HasColumnType("nvarchar(20)").IsRequired(true).HasMaxLength(20);
            
            builder.Property(x => x.tipo).HasColumnName("tipo").HasColumnType("nvarchar(8)").IsRequired(false).HasMaxLength(8);
            
            builder.Property(x => x.numero).HasColumnName("numero").HasColumnType("nvarchar(20)").IsRequired(true).HasMaxLength(20);
            
            // fecha and fechaven are nvarchar(10), not date columns, so the database neither
            // checks them nor orders them as dates. A form such as yyyy-MM-dd fills the 10
            // characters exactly and also sorts correctly as text.
            builder.Property(x => x.fecha).HasColumnName("fecha").HasColumnType("nvarchar(10)").IsRequired(true).HasMaxLength(10);
            
            builder.Property(x => x.fechaven).HasColumnName("fechaven").HasColumnType("nvarchar(10)").IsRequired(true).HasMaxLength(10);
            
            // Nothing in the mapping ties vrtotal to vrsubtotal plus vriva. Any such relation must
            // be kept by the code that fills the row.
            builder.Property(x => x.vrtotal).HasColumnName("vrtotal").HasColumnType("numeric(15,4)").IsRequired(true);
            
            builder.Property(x => x.vrsubtotal).HasColumnName("vrsubtotal").HasColumnType("numeric(15,4)").IsRequired(true);
            
            builder.Property(x => x.vriva).HasColumnName("vriva").HasColumnType("numeric(15,4)").IsRequired(true);
            
            builder.Property(x => x.vrrecaudo).HasColumnName("vrrecaudo").HasColumnType("numeric(15,4)").IsRequired(false);
            
            builder.Property(x => x.vendedorID).HasColumnName("vendedorID").HasColumnType("nvarchar(20)").IsRequired(false).HasMaxLength(20);
            
            builder.Property(x => x.nomvendedor).HasColumnName("nomvendedor").HasColumnType("nvarchar(100)").IsRequired(false).HasMaxLength(100);
            
            // The dias and vrDto columns form four numbered pairs, and both sides of each pair are
            // nullable. A day count can therefore be stored without its discount, or the reverse.
            builder.Property(x => x.dias1sipagaAntesDe).HasColumnName("dias1sipagaAntesDe").HasColumnType("int").IsRequired(false);
            
            builder.Property(x => x.vrDto1sipagaAntesDe).HasColumnName("vrDto1sipagaAntesDe").HasColumnType("numeric(15,4)").IsRequired(false);
            
            builder.Property(x => x.dias2sipagaAntesDe).HasColumnName("dias2sipagaAntesDe").HasColumnType("int").IsRequired(false);
            
            builder.Property(x => x.vrDto2sipagaAntesDe).HasColumnName("vrDto2sipagaAntesDe").HasColumnType("numeric(15,4)").IsRequired(false);
            
            builder.Property(x => x.dias3sipagaAntesDe).HasColumnName("dias3sipagaAntesDe").HasColumnType("int").IsRequired(false);
            
            builder.Property(x => x.vrDto3sipagaAntesDe).HasColumnName("vrDto3sipagaAntesDe").HasColumnType("numeric(15,4)").IsRequired(false);
            
            builder.Property(x => x.dias4sipagaAntesDe).HasColumnName("dias4sipagaAntesDe").HasColumnType("int").IsRequired(false);
            
            builder.Property(x => x.vrDto4sipagaAntesDe).HasColumnName("vrDto4sipagaAntesDe").HasColumnType("numeric(15,4)").IsRequired(false);
            
        }
    }
}
