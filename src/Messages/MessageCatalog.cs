using torneTec.Veos.Common.Libraries.BuilderCore.Messages;
using torneTec.Veos.Common.Libraries.VeosTypes;

namespace torneTec.Veos.Common.Plugins.PduRCodeGenerator.Messages {
  /// <summary>
  /// submitted if the routing table is empty
  /// </summary>
  public class EmptyRoutingTable : RawBuilderMessage
  {
		/// <summary>
		/// Initializes a new instance of the <see cref="EmptyRoutingTable" /> class.
		/// </summary>
    public EmptyRoutingTable()
			: base(Severity.Warning) {
			// Module and sub-module numbers are shared with the other messages here; the message
			// code (7) tells them apart.
			ModuleName = "PduRCodeGenerator";
			MainModuleNumber = 99;
			SubModuleNumber = 1430;
			MessageCode = 7;
			DialogFormat = DialogFormat.Full;
		}
  }

	/// <summary>
	/// submitted if zero cost operation is enabled without a single interface being selected.
	/// </summary>
	public class ZeroCostNoSingleIf : RawBuilderMessage
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ZeroCostNoSingleIf" /> class.
		/// </summary>
		public ZeroCostNoSingleIf()
			: base(Severity.Error) {
			// Reported as an error, unlike the empty routing table warning; code 8 under the same
			// module and sub-module numbers.
			ModuleName = "PduRCodeGenerator";
			MainModuleNumber = 99;
			SubModuleNumber = 1430;
			MessageCode = 8;
			DialogFormat = DialogFormat.Full;
		}
	}
}
