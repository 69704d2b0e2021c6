namespace ERP.Entities.DTO
{
    /// <summary>
    /// Links a product variant to a loyalty program for one cost center. It carries both the ids
    /// and the codes.
    /// </summary>
    public class ProductVariantLoyaltyProgramDto
    {
        public int Id { get; set; }
        public int ProductVariantId { get; set; } //TOmar productv ariant para saber cual es el producto que tiene el programa de lealtad
        public int LoyaltyProgramId { get; set; } //TOmar loyaltyprogram para saber cual es el programa de lealtad
        public string CostCenterId { get; set; } //TOmar costcenter para saber cual es el centro de costo
        public string LoyaltyProgramCode { get; set; } //TOmar code de loyaltyprogram para saber cual es el codigo del programa de lealtad
		public string ProductVariantCode { get; set; } //TOmar code de productvariant para saber cual es el codigo del producto
		/// <summary>
		/// Inactive links are kept, so filter on this flag when looking for programs that apply.
		/// </summary>
		public bool Active { get; set; }
    }
}
