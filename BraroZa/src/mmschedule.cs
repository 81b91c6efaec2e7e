/*
 * Holds one scheduled maintenance job's values as settable properties: display names, Guids,
 * minutes, comment, category, Howoften, NumDaysOrWeeks, WeeklyDaysSelected and CustomJobName.
 */
using System.Web;

namespace BraroZa
{
    public class mmschedule
    {
        public string Displaynames { get; set; }
        public string Guids { get; set; }
        public string Numberofmin { get; set; }
        public string Comment { get; set; }
        public string Category { get; set; }

        public int Howoften { get; set; }
        public string NumDaysOrWeeks { get; set; }
        public int WeeklyDaysSelected { get; set; }
        public string CustomJobName { get; set; }
    }
}
