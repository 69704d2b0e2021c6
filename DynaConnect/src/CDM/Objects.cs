namespace DynaConnect.CDM.Objects
{
    /// <summary>
    /// One condition of a list request to the CDM hub: a field name and the value it must have.
    /// Several filters on the same field ask for any of their values.
    /// </summary>
    public class RequestFilter
    {
        public RequestFilter(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; set; }

        public string Value { get; set; }
    }

    /// <summary>The hub's answer to a login: the token that later requests carry.</summary>
    public class Session
    {
        public string token { get; set; }

        public string username { get; set; }

        public string companyCode { get; set; }
    }
}
