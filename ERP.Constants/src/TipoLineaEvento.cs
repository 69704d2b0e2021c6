namespace ERP.Constants
{
    /// <summary>
    /// Item line process states (itart.estadoproceso, a short) set when the distribution centre
    /// adds or changes lines of a transfer it picks; they follow EstadoItem.Guardado (1).
    /// </summary>
    public static class TipoLineaEvento
    {
        public const short AdicionadasEnCentral = 2;
        public const short ModificadasPorCentral = 3;
    }
}
