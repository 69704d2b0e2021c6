using System.Resources;

namespace ERP.Entities.Global
{
    /// <summary>
    /// Resource class of the entities' property descriptions (Displayers.resx), read by
    /// DescriptionResourceAttribute through ResourceManager.
    /// </summary>
    public class Displayers
    {
        private static ResourceManager resourceMan;

        public static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("ERP.Entities.Global.Displayers", typeof(Displayers).Assembly);
                }
                return resourceMan;
            }
        }
    }
}
