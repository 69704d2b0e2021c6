/*
 * Holds ids, expression text, a decimal value and an int Redondeo for one node.
 */
namespace ERP.Entities.Results.Payroll
{
    public class FormulaNode
    {
        public int FormulaID { get; set; }
        public string? Codigo { get; set; }
        public string? Nombre { get; set; }
        public string? Expresion { get; set; }
        public decimal Valor { get; set; }
        public int Redondeo { get; set; }
        /// <summary>
        /// Nests further nodes, so instances form a tree. The list is nullable and never created
        /// here, so it stays null until it is set.
        /// </summary>
        public List<FormulaNode>? Variables { get; set; }
    }
}
