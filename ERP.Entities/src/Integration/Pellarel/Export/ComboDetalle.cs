namespace ERP.Entities.Integration.Pellarel.Export;

/// <summary>
/// Component of a combo line. It inherits the same purchase, sale and delivery fields as the parent
/// line.
/// </summary>
public class ComboDetalle: PedidoPellarelBase
{       
    public string IDPremioSubItem { get; set; }

    public int? SubItem { get; set; }

    //Nombre del premio que conforma el combo
    public string Detalle { get; set; }

    /// <summary>
    /// Share of the combo this component accounts for.
    /// </summary>
    public decimal TasaParticipacion { get; set; }
}
