using torneTec.Veos.Common.Plugins.PduRCodeGenerator.Definition;
using torneTec.Veos.Common.Plugins.PduRCodeGenerator.Internal.Exceptions;
using torneTec.Veos.Common.Plugins.PduRCodeGenerator.Messages;

namespace torneTec.Veos.Common.Plugins.PduRCodeGenerator.Internal.ModuleView {

	/// <summary>
	/// Represents a Pdu destination view.
	/// </summary>
	public class PduRDestPdu : IPduRPdu, IValidate
	{
		private readonly IPduRDestPduConfig config;

		/// <summary>
		/// Initializes a new instance of the <see cref="PduRDestPdu" /> class.
		/// </summary>
		/// <param name="pduConfig">the Pdu configuration</param>
		public PduRDestPdu(IPduRDestPduConfig pduConfig) {
			// A missing configuration fails at construction, so config is never null in the
			// members below.
			if (pduConfig == null) {
				throw new ValidationException(new ConfigurationIncomplete());
			}
			config = pduConfig;
		}

		#region IPduRPdu Members

		/// <summary>
		/// Stays null until code in this assembly sets it.
		/// </summary>
		public EnumDataProvision? DataProvision { get; internal set; }

		public EnumPduRLayerType Layer {
			get { return config.PduRLayerType; }
		}

		public long HandleId { get; internal set; }

		public string TargetPduName { get; internal set; }

		public string Identifier {
			get { return config.DestLayerPduName; }
		}

		#endregion

		#region IValidate Members

		/// <summary>
		/// Validates the PduR destination Pdu.
		/// </summary>
		public void Validate() {
			// Only the destination layer Pdu name is checked; handle id and target Pdu name are
			// not validated here.
			if (string.IsNullOrEmpty(Identifier)) {
				throw new ValidationException(new InvalidPduConfiguration(config.GetName()));
			}
		}

		#endregion
	}
}
