/*
 * Plain holder for LicenseType, NumOfdaysRemaining and AgentCount; OneClick reads the first two.
 */
using System;
using System.Web;

namespace BraroZa
{
    public class Maxwell
    {
        public String LicenseType { get; set; }
        public int NumOfdaysRemaining { get; set; }
        public int AgentCount { get; set; }


    }
}
