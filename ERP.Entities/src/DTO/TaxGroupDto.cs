/*
 * Named tax group whose constructor starts TaxGroupDetails empty, so details can be added without
 * a null check.
 */
using System.Collections.Generic;

namespace ERP.Entities.DTO
{
    public class TaxGroupDto
    {
        public TaxGroupDto() 
        {
            TaxGroupDetails = new List<TaxGroupDetailDto>();  
        }
        public int Id { get; set; }
        public string Name { get; set; }
        public List<TaxGroupDetailDto> TaxGroupDetails { get; set; }
    }
}
