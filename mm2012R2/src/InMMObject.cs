/*
 * Holds text values describing one object as six string properties, each a getter and setter over
 * its own private field. There is no checking, conversion or default, so every value starts null
 * until assigned and can be set or read in any order.
 */
using Microsoft.EnterpriseManagement.Common;
using Microsoft.EnterpriseManagement.Configuration;
using Microsoft.EnterpriseManagement.Administration;
using Microsoft.EnterpriseManagement;

namespace mm2012R2
{
    public class InMMObject
    {
        private string _displayName;
        public string DisplayName
        {
            get
            {
                return this._displayName;
            }
            set
            {
                this._displayName = value;
            }
        }

        /// <summary>
        /// Kept as a string rather than a Guid, so empty or malformed identifiers are stored
        /// unchanged.
        /// </summary>
        private string _baseManagedEntityId;
        public string BaseManagedEntityId
        {
            get
            {
                return this._baseManagedEntityId;
            }
            set
            {
                this._baseManagedEntityId = value;
            }
        }

        private string _objectType;
        public string ObjectType
        {
            get
            {
                return this._objectType;
            }
            set
            {
                this._objectType = value;
            }
        }

        /// <summary>
        /// Stored as free text; nothing ties it to a fixed set of codes.
        /// </summary>
        private string _reasonCode;
        public string ReasonCode
        {
            get
            {
                return this._reasonCode;
            }
            set
            {
                this._reasonCode = value;
            }
        }

        private string _comments;
        public string Comments
        {
            get
            {
                return this._comments;
            }
            set
            {
                this._comments = value;
            }
        }
        /// <summary>
        /// Text rather than a number, so callers needing arithmetic must parse it themselves; null
        /// or non-numeric values pass through as they are.
        /// </summary>
        private string _minutediff;
        public string MinuteDiff
        {
            get
            {
                return this._minutediff;
            }
            set
            {
                this._minutediff = value;
            }
        }
    }
}
