/*
 * Holds a line segment's endpoint coordinates and drawing style, and divides all four coordinates
 * by a scale factor.
 */
namespace ERP.Core.Models
{

  public class Line
  {
    public decimal X1 { get; set; }
    public decimal X2 { get; set; }
    public decimal Y1 { get; set; }
    public decimal Y2 { get; set; }
    public string Stroke { get; set; } = "Black";
    public int ZIndex { get; set; } = 10;
    public string StrokeDashArray { get; set; } = "1 0";

    public Line()
    {

    }

    public void Scale(decimal Scale)
    {
      // Zero coordinates skip the division; others divide, so X1 = 10 with Scale 2 becomes 5, and
      // Scale 0 throws DivideByZeroException.
      X1 = X1 == 0 ? 0 : X1 / Scale;
      X2 = X2 == 0 ? 0 : X2 / Scale;
      Y1 = Y1 == 0 ? 0 : Y1 / Scale;
      Y2 = Y2 == 0 ? 0 : Y2 / Scale;
    }
  }
}
