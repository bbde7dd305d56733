using System.Collections.Generic;
using torneTec.Veos.Common.Plugins.PduRCodeGenerator.Definition;
using torneTec.Veos.Common.Plugins.PduRCodeGenerator.Internal.Exceptions;
using torneTec.Veos.Common.Plugins.PduRCodeGenerator.Messages;

namespace torneTec.Veos.Common.Plugins.PduRCodeGenerator.Internal.ModuleView {

	/// <summary>
	/// Represents a PduR routing path view.
	/// </summary>
	public class PduRPath : IPduRPath, IValidate
	{
		/// <summary>
		/// Represents the PduR routing direction.
		/// </summary>
		public enum DirectionType { 
			/// <summary>
			/// Sending from com layer
			/// </summary>
			Send,
			/// <summary>
			/// Receiving from lower layers
			/// </summary>
			Receive
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PduRPath" /> class.
		/// </summary>
		/// <param name="path">the PduR routing path</param>
		public PduRPath(IPduRRoutingPath path) {
			if (path == null) {
				throw new ValidationException(new ConfigurationIncomplete());
			}
			// A path without a source or without any destination Pdu is rejected by name. The
			// destination views are added later, by PduRConfiguration.Generate.
			if (path.PduRSrcPdu == null || path.PduRDestPdu == null || path.PduRDestPdu.Count <= 0) {
				throw new ValidationException(new RoutingPathIncomplete(path.GetName()));
			}

			this.path = path;
			Source = new PduRSrcPdu(path.PduRSrcPdu);
			Destinations = new List<IPduRPdu>();
		}

		private readonly IPduRRoutingPath path;

		/// <summary>
		/// Gets the name of the routing path.
		/// </summary>
		public string Name {
			get { return path.GetName(); }
		}

		/// <summary>
		/// Gets the routing direction of the current path.
		/// </summary>
		public DirectionType Direction {
			get {
				// Only a COM source makes a send path; a source in any other layer counts as
				// receive.
				if (Source.Layer == EnumPduRLayerType.COM) {
					return DirectionType.Send;
				}
				return DirectionType.Receive;
			}
		}

		/// <summary>
		/// Gets the source Pdu view.
		/// </summary>
		public IPduRPdu Source { get; private set; }

		/// <summary>
		/// Gets all destination Pdu views.
		/// </summary>
		public List<IPduRPdu> Destinations { get; private set; }

		/// <summary>
		/// Gets a value indicating whether the routing path is a multicast path.
		/// </summary>
		public bool IsMultiCast {
			// This counts destination views, one per destination config, so a single destination
			// Pdu with two configs already counts as multicast.
			get { return Destinations.Count > 1; }
		}

		#region IValidate Members

		/// <summary>
		/// Validates the PduR routing path.
		/// </summary>
		public void Validate() {
			if (Source == null) {
				throw new ValidationException(new InvalidPduConfiguration(path.GetName()));
			}
			((IValidate)Source).Validate();
			Destinations.ForEach(dest => ((IValidate)dest).Validate());
		}

		#endregion
	}
}
