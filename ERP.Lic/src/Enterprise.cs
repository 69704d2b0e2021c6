/*
 * Plain mutable holder for an enterprise's id, description and application list; Applications
 * starts as an empty list rather than null.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace ERP.Lic
{
    public class Enterprise
    {
        public int Id
        {
            get;
            set;
        }

        public string Description
        {
            get;
            set;
        }
        
        // productlines
        public List<Application> Applications
        {
            get;
            set;
        } = new List<Application>();
    }
}
