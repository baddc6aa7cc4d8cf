/*
 * Carries the outcome of a broker call as a data contract. Success flags the result. StringValue,
 * IntValue and BoolValue hold payloads. ErrorCode, ErrorMessage and ValidationResults describe a
 * failure. Each property is a plain wrapper over its field and is marked DataMember, so all seven
 * travel when serialized. The Guid attribute fixes the class identity for COM.
 */
using System;

namespace Elmetro.Ef.Broker.Model.Response
{
    using Elmetro.Ef.Broker.Model.Validation;
    using System.Runtime.Serialization;
    using System.Runtime.InteropServices;

    [ Guid( "7E4A8B21-6308-4BF5-891A-1C50ADD3557A" ) ]
    [DataContract]
    public class HResp : IDisposable
    {
        private bool success;
        private string stringValue;
        private int intValue;
        private bool boolValue;
        private string errorCode;
        private string errorMessage;
        private ValidationResult[] validationResults;

        [DataMember]
        public bool Success
        {
            get
            {
                return this.success;
            }
            set
            {
                this.success = value;
            }
        }

        [DataMember]
        public string StringValue
        {
            get
            {
                return this.stringValue;
            }
            set
            {
                this.stringValue = value;
            }
        }

        [DataMember]
        public int IntValue
        {
            get
            {
                return this.intValue;
            }
            set
            {
                this.intValue = value;
            }
        }

        [DataMember]
        public bool BoolValue
        {
            get
            {
                return this.boolValue;
            }
            set
            {
                this.boolValue = value;
            }
        }

        [DataMember]
        public string ErrorMessage
        {
            get
            {
                return this.errorMessage;
            }
            set
            {
                this.errorMessage = value;
            }
        }

        /// <summary>
        /// ValidationResult carries no DataContract attribute, so a data contract serializer
        /// handles its elements through their public read-write properties.
        /// </summary>
        [DataMember]
        public ValidationResult[] ValidationResults
        {
            get
            {
                return this.validationResults;
            }
            set
            {
                this.validationResults = value;
            }
        }

        [ DataMember ]
        public string ErrorCode
        {
            get
            {
                return this.errorCode;
            }
            set
            {
                this.errorCode = value;
            }
        }

        /// <summary>
        /// The body is empty, so disposing an instance or wrapping it in a using block frees
        /// nothing.
        /// </summary>
        public void Dispose( )
        {
        }
    }
}
