/*
 * Describes one failed check on a named variable: the variable, the kind of check from
 * HValidationTypeEnum, a message and an error code. MakeErrorCode derives the code from the
 * variable and the type, so VariableName and ValidationType must be set before it is called.
 */
using System;

namespace Elmetro.Ef.Broker.Model.Validation
{
    using Elmetro.Ef.Broker.Enum;
    using System.Runtime.InteropServices;

    [Guid( "B5FB63DE-F881-44E8-A79D-469F8BE737A2" ) ]
    public class ValidationResult : IDisposable
    {
        private string errorCode;
        private string variableName;
        private HValidationTypeEnum validationType;
        private string message;

        public ValidationResult( )
        {
        }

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

        public string Message
        {
            get
            {
                return this.message;
            }
            set
            {
                this.message = value;
            }
        }

        public HValidationTypeEnum ValidationType
        {
            get
            {
                return this.validationType;
            }
            set
            {
                this.validationType = value;
            }
        }

        public string VariableName
        {
            get
            {
                return variableName;
            }
            set
            {
                variableName = value;
            }
        }

        /// <summary>
        /// Joins the two fields with an underscore and overwrites any earlier ErrorCode. For
        /// variable "QTY" the code is "QTY_" plus the enum member's name, or its number if the
        /// value has no named member. A null name leaves only the underscore and the type.
        /// </summary>
        public void MakeErrorCode()
        {
            this.ErrorCode = string.Format( "{0}_{1}", this.variableName, this.ValidationType.ToString() );
        }

        /// <summary>
        /// The body is empty, so disposal frees nothing.
        /// </summary>
        public void Dispose( )
        {
        }
    }
}
