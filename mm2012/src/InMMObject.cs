/*
 * A plain data holder: every field, even the minute difference, is an unvalidated settable string.
 */
using System;

namespace mm2012
{
    public class InMMObject
    {
        public String DisplayName { get; set; }
        public String BaseManagedEntityId { get; set; }

        public String ObjectType { get; set; }

        public String ReasonCode { get; set; }

        public String Comments { get; set; }
        
        /// <summary>
        /// Stored as text, so parse it before doing arithmetic.
        /// </summary>
        public String MinuteDiff{get;set;}
    }

}
