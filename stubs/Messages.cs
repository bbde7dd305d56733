/*
 * Stand-in for the builder's libraries torneTec.Veos.Common.Libraries.VeosTypes,
 * .BuilderTypes.Messages, .BuilderCore.Messages and .CodeGenerationBase.Exception:
 * the builder messages a plug-in submits, kept in the builder's message list and shown on standard error.
 */

using System;
using System.Collections.Generic;

using torneTec.Veos.Common.Libraries.BuilderTypes.Messages;
using torneTec.Veos.Common.Libraries.VeosTypes;

namespace torneTec.Veos.Common.Libraries.VeosTypes
{
    /// <summary>
    /// The severity of a builder message.
    /// </summary>
    public enum Severity
    {
        /// <summary>The build goes on.</summary>
        Warning,
        /// <summary>The build fails.</summary>
        Error,
    }

    /// <summary>
    /// How the builder shows a message.
    /// </summary>
    public enum DialogFormat
    {
        /// <summary>With all its details.</summary>
        Full,
    }

    /// <summary>
    /// The base types of simulator variables.
    /// </summary>
    public enum BaseType
    {
        /// <summary>An unsigned 8 bit integer.</summary>
        UINT8,
    }
}

namespace torneTec.Veos.Common.Libraries.BuilderTypes.Messages
{
    /// <summary>
    /// A message to the builder.
    /// </summary>
    public interface IBuilderMessage
    {
        /// <summary>
        /// Hands the message to the builder.
        /// </summary>
        void Submit();
    }

    /// <summary>
    /// A message identified by its code.
    /// </summary>
    public interface IOffSimRawMessage
    {
        /// <summary>
        /// Gets the message code.
        /// </summary>
        int MessageCode { get; }
    }
}

namespace torneTec.Veos.Common.Libraries.BuilderCore.Messages
{
    /// <summary>
    /// A builder message with its origin, code and parameters.
    /// </summary>
    public class RawBuilderMessage : IBuilderMessage, IOffSimRawMessage
    {
        private static readonly List<RawBuilderMessage> submitted = new List<RawBuilderMessage>();

        /// <summary>
        /// Initializes a new message of the given severity.
        /// </summary>
        public RawBuilderMessage(Severity severity)
        {
            Severity = severity;
            Parameters = new List<object>();
        }

        /// <summary>
        /// Gets the builder's message list: every message submitted so far.
        /// </summary>
        public static List<RawBuilderMessage> Submitted
        {
            get { return submitted; }
        }

        /// <summary>
        /// Gets the severity.
        /// </summary>
        public Severity Severity { get; private set; }

        /// <summary>
        /// Gets or sets the name of the module that reports.
        /// </summary>
        public string ModuleName { get; set; }

        /// <summary>
        /// Gets or sets the main module number.
        /// </summary>
        public int MainModuleNumber { get; set; }

        /// <summary>
        /// Gets or sets the sub module number.
        /// </summary>
        public int SubModuleNumber { get; set; }

        /// <summary>
        /// Gets or sets the message code.
        /// </summary>
        public int MessageCode { get; set; }

        /// <summary>
        /// Gets or sets how the message is shown.
        /// </summary>
        public DialogFormat DialogFormat { get; set; }

        /// <summary>
        /// Gets the parameters of the message.
        /// </summary>
        public List<object> Parameters { get; private set; }

        /// <summary>
        /// Adds a parameter to the message.
        /// </summary>
        public void AddParameter(object parameter)
        {
            Parameters.Add(parameter);
        }

        /// <summary>
        /// Adds the message to the builder's message list and writes it to standard error.
        /// </summary>
        public void Submit()
        {
            lock (submitted)
            {
                submitted.Add(this);
            }
            Console.Error.WriteLine("{0}: {1} {2}-{3} code {4} ({5})", Severity, ModuleName, MainModuleNumber,
                SubModuleNumber, MessageCode, string.Join(", ", Parameters));
        }
    }
}

namespace torneTec.Veos.Common.Libraries.CodeGenerationBase.Exception
{
    /// <summary>
    /// The failure of a code generator.
    /// </summary>
    public class CodeGeneratorBaseException : System.Exception
    {
        /// <summary>
        /// Initializes a new exception with the message.
        /// </summary>
        public CodeGeneratorBaseException(string message)
            : base(message)
        {
        }
    }
}
