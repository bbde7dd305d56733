using torneTec.Veos.Common.Libraries.BuilderTypes.Messages;
using torneTec.Veos.Common.Libraries.CodeGenerationBase.Exception;
using torneTec.Veos.Common.Libraries.VeosTypes;
using torneTec.Veos.Common.Plugins.PduRCodeGenerator.Messages;

namespace torneTec.Veos.Common.Plugins.PduRCodeGenerator.Internal.Exceptions {

	/// <summary>
	/// Exception thrown while the module validation fails.
	/// </summary>
	internal class ValidationException : CodeGeneratorBaseException
	{
		/// <summary>
		/// Represents a new instance of <see cref="ValidationException" />.
		/// </summary>
		/// <param name="message">the message to be submitted</param>
		public ValidationException(IBuilderMessage message)
			: base(CodeComments.ValidationError) {
			// The cast throws if the message is not an IOffSimRawMessage, so only such messages
			// may be passed in.
			MessageCode = ((IOffSimRawMessage)message).MessageCode;
			// Constructing the exception already submits the message; callers must not submit it
			// again.
			message.Submit();
		}

		/// <summary>
		/// Gets the code of the submitted builder message.
		/// </summary>
		public int MessageCode { get; private set; }
	}
}
