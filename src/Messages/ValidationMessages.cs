using torneTec.Veos.Common.Libraries.BuilderCore.Messages;
using torneTec.Veos.Common.Libraries.VeosTypes;

namespace torneTec.Veos.Common.Plugins.PduRCodeGenerator.Messages {

	/// <summary>
	/// Submitted if the PduR configuration is incomplete.
	/// </summary>
	public class ConfigurationIncomplete : RawBuilderMessage
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ConfigurationIncomplete" />.
		/// </summary>
		public ConfigurationIncomplete()
			: base(Severity.Error) {
			// All messages of this generator share this module name and these numbers. Only
			// MessageCode, 1 to 6 across this file, tells them apart, so each message class needs
			// a code of its own.
			ModuleName = "PduRCodeGenerator";
			MainModuleNumber = 99;
			SubModuleNumber = 1430;
			MessageCode = 1;
			DialogFormat = DialogFormat.Full;
		}
	}

	/// <summary>
	/// Submitted if a Pdu has not been declared with an expceted HandleId.
	/// </summary>
	public class InvalidHandleId : RawBuilderMessage
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="InvalidHandleId" /> class.
		/// </summary>
		/// <param name="pduName">the Pdu name</param>
		public InvalidHandleId(string pduName)
			: base(Severity.Error) {
			ModuleName = "PduRCodeGenerator";
			MainModuleNumber = 99;
			SubModuleNumber = 1430;
			MessageCode = 2;
			DialogFormat = DialogFormat.Full;
			AddParameter(pduName);
		}
	}

	/// <summary>
	/// Submitted if the associated layer is not valid for a given routing path.
	/// </summary>
	public class InvalidLayerDefinition : RawBuilderMessage
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="InvalidLayerDefinition" /> class.
		/// </summary>
		/// <param name="routingPath">the routing path name</param>
		/// <param name="layer">the layer name</param>
		public InvalidLayerDefinition(string routingPath, string layer)
			: base(Severity.Error) {
			ModuleName = "PduRCodeGenerator";
			MainModuleNumber = 99;
			SubModuleNumber = 1430;
			MessageCode = 3;
			DialogFormat = DialogFormat.Full;
			// The path name is added before the layer name, in the order of the constructor's
			// parameters.
			AddParameter(routingPath);
			AddParameter(layer);
		}
	}

	/// <summary>
	/// Submitted if a routing path contains invalid Pdu configurations.
	/// </summary>
	public class InvalidPduConfiguration : RawBuilderMessage
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="InvalidPduConfiguration" /> class.
		/// </summary>
		/// <param name="itemName">the name of the inconsistent routing path</param>
		public InvalidPduConfiguration(string itemName)
			: base(Severity.Error) {
			ModuleName = "PduRCodeGenerator";
			MainModuleNumber = 99;
			SubModuleNumber = 1430;
			MessageCode = 4;
			DialogFormat = DialogFormat.Full;
			AddParameter(itemName);
		}
	}

	/// <summary>
	/// Submitted if a source pdu contains invalid Pdu name.
	/// </summary>
	public class InvalidPduName : RawBuilderMessage
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="InvalidPduName" /> class.
		/// </summary>
		/// <param name="handleId">the Pdu handle id</param>
		public InvalidPduName(int handleId)
			: base(Severity.Error) {
			ModuleName = "PduRCodeGenerator";
			MainModuleNumber = 99;
			SubModuleNumber = 1430;
			MessageCode = 5;
			DialogFormat = DialogFormat.Full;
			// Unlike the other messages, this one carries the Pdu's handle id as an int rather
			// than a name.
			AddParameter(handleId);
		}
	}

	/// <summary>
	/// Submitted if the routing path configuration is incomplete.
	/// </summary>
	public class RoutingPathIncomplete : RawBuilderMessage
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="RoutingPathIncomplete" /> class.
		/// </summary>
		/// <param name="pathName">the routing path name</param>
		public RoutingPathIncomplete(string pathName)
			: base(Severity.Error) {
			ModuleName = "PduRCodeGenerator";
			MainModuleNumber = 99;
			SubModuleNumber = 1430;
			MessageCode = 6;
			DialogFormat = DialogFormat.Full;
			AddParameter(pathName);
		}
	}
}
