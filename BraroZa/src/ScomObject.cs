/*
 * Plain holder pairing an object's name with its GUID string.
 */
using System.Web;

namespace BraroZa
{
    public class ScomObject
    {
        public string objname { get; set; }
        public string objguid { get; set; }
    }
}
