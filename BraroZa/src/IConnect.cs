/*
 * Declares the operations Connect.svc serves: name lists of groups, computers, classes and a
 * class's objects, plus scheduling or starting maintenance mode. Their parameters are the same as
 * those of Core.goScheduleMM and Core.goMMnow.
 */
using System.Collections.Generic;
using System.ServiceModel;

namespace AlvaLin_MM
{
    /// <summary>The service contract that Connect.svc serves to other tools.</summary>
    [ServiceContract]
    public interface IConnect
    {
        [OperationContract]
        List<string> GetGroups();

        [OperationContract]
        List<string> GetComputers();

        [OperationContract]
        List<string> GetClasses();

        [OperationContract]
        List<string> GetObjects(string currentClass);

        /// <summary>
        /// Returns nothing, so callers do not learn the registered task's name.
        /// </summary>
        [OperationContract]
        void scheduleMM(string objName, string schMin, string schComment, string schReason, int schType, string schClass, string schTime, int schOften, List<string> monthsList, List<string> monthlyDaysList, List<string> WeekOfMonthList, List<string> DayOfWeekList, string endRecDate);

        [OperationContract]
        void MMnow(string objName, string schMin, string schComment, string schReason, int schType, string schClass);
    }
}
