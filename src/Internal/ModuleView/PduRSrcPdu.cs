using torneTec.Veos.Common.Plugins.PduRCodeGenerator.Definition;
using torneTec.Veos.Common.Plugins.PduRCodeGenerator.Internal.Exceptions;
using torneTec.Veos.Common.Plugins.PduRCodeGenerator.Messages;

namespace torneTec.Veos.Common.Plugins.PduRCodeGenerator.Internal.ModuleView {

	/// <summary>
	/// Represents a PduR source Pdu view.
	/// </summary>
	public class PduRSrcPdu : IPduRPdu, IValidate
	{
		private readonly IPduRSrcPdu pdu;

		/// <summary>
		/// Initializes a new instance of the <see cref="PduRSrcPdu" /> class.
		/// </summary>
		/// <param name="pdu">the PduR source Pdu configuration</param>
		public PduRSrcPdu(IPduRSrcPdu pdu) {
			// pdu must not be null, because every member below reads from it.
			this.pdu = pdu;
		}

		#region IPduRPdu Members

		/// <summary>
		/// Gets the handle id of the source Pdu.
		/// </summary>
		public long HandleId {
			get { return pdu.HandleId; }
		}

		/// <summary>
		/// Gets the module owning the Pdu.
		/// </summary>
		public EnumPduRLayerType Layer {
			get { return pdu.PduRLayerType; }
		}

		/// <summary>
		/// Gets the name of the source Pdu
		/// </summary>
		public string Identifier {
			get { return pdu.GetName(); }
		}

		#endregion

		#region IValidate Members

		/// <summary>
		/// Validates the PduR source Pdu.
		/// </summary>
		public void Validate() {
			// The name is checked first because the handle id message is built from the name; the
			// name message reports the handle id cast to int.
			if (string.IsNullOrEmpty(Identifier)) {
				throw new ValidationException(new InvalidPduName((int)HandleId));
			}
			// Zero is accepted as a handle id; only negative values are rejected.
			if (HandleId < 0) {
				throw new ValidationException(new InvalidHandleId(Identifier));
			}
		}

		#endregion
	}
}
