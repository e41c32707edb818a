/*
 * Wraps either a plain message or a compiler error collection with the source text that failed to
 * compile. For serialization, GetObjectData stores only the error collection under the "Errors"
 * key, and the serialization constructor reads it back, so SourceCode is null on a deserialized
 * instance.
 */
using System;
using System.Runtime.Serialization;
using System.CodeDom.Compiler;

namespace Galrovel.Common.DynamicExpression
{
    [Serializable()]
    public class CompileException : ApplicationException
    {
        private CompilerErrorCollection _errors;
        private string _sourceCode;

        protected CompileException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Reads the value stored by GetObjectData; the "Errors" key must match in both places.
            this._errors = (CompilerErrorCollection)info.GetValue("Errors", typeof(CompilerErrorCollection));
        }

        public CompileException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// The base message is left at its default; callers read the details through CompileErrors
        /// and SourceCode.
        /// </summary>
        public CompileException(CompilerErrorCollection errors, string source)
        {
            this._errors = errors;
            this._sourceCode = source;
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("Errors", this._errors);
        }

        public CompilerErrorCollection CompileErrors
        {
            get
            {
                return this._errors;
            }
        }

        public string SourceCode
        {
            get
            {
                return this._sourceCode;
            }
        }
    }
}
