/*
 * Plain settable properties with no logic: an int Id plus code, name, cost center and customer
 * strings.
 */
namespace ERP.Entities.DTO
{
    public class LoyaltyProgramDto
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string CostCenterCode { get; set; }
        public string CustomerIdentificationNumber { get; set; }
        public string CustomerName { get; set; }
    }
}
