namespace ERP.Database
{
    /// <summary>
    /// Status of one ink of a routing step as the ink kitchen (ITECH) reports it: 0 to produce,
    /// 1 produced, 2 cancelled, 3 read error.
    /// </summary>
    public class GetITECH_InkStatusResult
    {
        public string InkCode { get; set; }

        public int Status { get; set; }
    }
}
