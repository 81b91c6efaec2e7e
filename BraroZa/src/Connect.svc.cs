/*
 * Exposes service operations that list groups, computers, classes and objects and that start or
 * schedule maintenance mode, all by delegating to Core. GetGroups, GetComputers and GetClasses
 * first check rocco.TurtlePower, and when it is false they return the list from Core.FailPower
 * instead. GetObjects, scheduleMM and MMnow call Core without that check and pass their arguments
 * through unchanged.
 */
using System.Web;
using System.Collections.Generic;
using System.ServiceModel.Activation;
using AlvaLin_MM;

namespace BraroZa
{
    public class Connect : IConnect
    {
        public List<string> GetGroups()
        {
            if (rocco.TurtlePower() == true)
            {
                List<string> returning = new List<string>();
                returning = Core.GetSQLGroups();
                return (returning);
            }

            else
            {
                return (Core.FailPower());
            }
        }

        public List<string> GetComputers()
        {
            if (rocco.TurtlePower() == true)
            {
                List<string> returning = new List<string>();
                returning = Core.GetSQLComputers();
                return (returning);
            }

            else
            {
                return (Core.FailPower());
            }

        }
        public List<string> GetClasses()
        {
            if (rocco.TurtlePower() == true)
            {
                List<string> returning = new List<string>();
                returning = Core.GetLocalClasses();
                return (returning);
            }

            else
            {
                return (Core.FailPower());
            }
        }

        public List<string> GetObjects(string currentClass)
        {
            return Core.GetLocalObjects(currentClass);
        }

        /// <summary>
        /// Arguments go to Core.goScheduleMM in the same order. Unlike the web form's call, this
        /// one carries an explicit type code and class name.
        /// </summary>
        public void scheduleMM(string objName, string schMin, string schComment, string schReason, int schType, string schClass, string schTime, int schOften, List<string> monthsList, List<string> monthlyDaysList, List<string> WeekOfMonthList, List<string> DayOfWeekList, string endRecDate)
        {
            Core.goScheduleMM(objName, schMin, schComment, schReason, schType, schClass, schTime, schOften, monthsList, monthlyDaysList, WeekOfMonthList, DayOfWeekList, endRecDate);
        }

        public void MMnow(string objName, string schMin, string schComment, string schReason, int schType, string schClass)
        {
            Core.goMMnow(objName, schMin, schComment, schReason, schType, schClass);
        }


    }
}
