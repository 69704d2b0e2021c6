/*
 * Maps tmprecio to dbo.tmprecio, keyed on its Id property, and declares no relationships to any
 * other entity.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class tmprecioMap : IEntityTypeConfiguration<tmprecio>
    {
        public void Configure(EntityTypeBuilder<tmprecio> builder)
        {
            builder.ToTable("tmprecio", "dbo");
            builder.HasKey(x => x.Id).HasName("PK_tmprecio");
        }
    }
}
