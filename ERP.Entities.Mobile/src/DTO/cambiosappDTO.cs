/*
 * Carries one change entry: integer cambiosappID and version, plus comentarios and modulo strings.
 */
namespace ERP.Entities.Mobile.DTO
{
    public class cambiosappDTO
    {
        public int cambiosappID { get; set; }
        public int version { get; set; }
        public string comentarios { get; set; }
        public string modulo { get; set; }
    }
}
