/*
 * Seven marks for a local document, such as Enviado, Bloqueado, NoEnviado and
 * AprobacionCompletada.
 */
namespace ERP.Sales.Mobile
{
    public enum MarcasDocLocal
    {
        Enviado,
        Bloqueado,
        ProblemasNum,        
        PeriodoCerrado,      
        ErrorComunicacion,   
        NoEnviado,           
        AprobacionCompletada,
    }
}
