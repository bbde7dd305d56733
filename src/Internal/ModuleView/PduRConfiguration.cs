/*
 * Wraps the PduR BSW configuration as a view that code generation reads once Generate has built
 * the routing table and the supported layer and function lists from it. Generate turns each
 * configured routing path into a PduRPath, numbers its destination Pdus, and then sorts the paths
 * by source handle id. Validate relies on that sorted order to check that send and receive source
 * ids each run 0, 1, 2 without gaps. Most flag properties read PduRGeneral afresh on each access.
 * Errors throw ValidationException, which submits its builder message when it is built, while an
 * empty routing table only submits a warning.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.Veos.Common.Plugins.PduRCodeGenerator.Definition;
using torneTec.Veos.Common.Plugins.PduRCodeGenerator.Internal.Exceptions;
using torneTec.Veos.Common.Plugins.PduRCodeGenerator.Messages;

namespace torneTec.Veos.Common.Plugins.PduRCodeGenerator.Internal.ModuleView {

	/// <summary>
	/// Represents the PduR configuration view.
	/// </summary>
	internal class PduRConfiguration : IPduRConfiguration, IValidate
	{
		private readonly IPduR pduR;

		/// <summary>
		/// Initializes a new instance of the <see cref="PduRConfiguration" /> class.
		/// </summary>
		/// <param name="pduRBswConfig">the PduR BSW configuration</param>
		public PduRConfiguration(IPduR pduRBswConfig) {
			// The properties and Generate dereference all three, so a missing part is rejected
			// here with ConfigurationIncomplete instead of failing later.
			if (pduRBswConfig == null || pduRBswConfig.PduRGlobalConfig == null || pduRBswConfig.PduRGeneral == null) {
				throw new ValidationException(new ConfigurationIncomplete());
			}
			pduR = pduRBswConfig;
			RoutingTable = new List<IPduRPath>();
			SupportedFunctions = new List<string>();
			SupportedLayers = new HashSet<EnumPduRLayerType>();
		}

		#region IPduRConfiguration Members

		public List<IPduRPath> RoutingTable { get; private set; }

		public string Identifier {
			get { return pduR.GetName(); }
		}

		public bool DevErrorDetection {
			get { return pduR.PduRGeneral.PduRDevErrorDetect; }
		}

		public bool ZeroCostOperation {
			get { return pduR.PduRGeneral.PduRZeroCostOperation; }
		}

		public bool MulticastToIf {
			get { return pduR.PduRGeneral.PduRMulticastToIfSupport; }
		}

		public bool MulticastToTp {
			get { return pduR.PduRGeneral.PduRMulticastToTpSupport; }
		}

		public EnumPduRSingleIf? SingleIf {
			get { return pduR.PduRGeneral.PduRSingleIf; }
		}

		public List<string> SupportedFunctions { get; private set; }

		public bool GatewayOperation {
			get { return pduR.PduRGeneral.PduRGatewayOperation; }
		}

		public bool IPduMSupport {
			get { return pduR.PduRGeneral.PduRIPduMSupport; }
		}

		public ISet<EnumPduRLayerType> SupportedLayers { get; private set; }

		/// <summary>
		/// Returns all Pdus that are to be transmitted from the specified layer.
		/// </summary>
		/// <param name="layer">the layer type</param>
		/// <returns>the list of Pdus</returns>
		public List<IPduRPdu> GetTxPdus(EnumPduRLayerType layer) {
			// A send path is listed if any of its destinations is at the layer, and its source Pdu
			// is returned rather than the destination.
			return RoutingTable.Where(
				path => path.Direction == PduRPath.DirectionType.Send 
				     && path.Destinations.Any(dest => dest.Layer == layer))
				.Select(path => path.Source).ToList();
		}

		/// <summary>
		/// Returns all Pdus that are to be received at the specified layer.
		/// </summary>
		/// <param name="layer">the layer type</param>
		/// <returns>the list of Pdus</returns>
		public List<IPduRPdu> GetRxPdus(EnumPduRLayerType layer) {
			// Every destination of each matching receive path is returned, whatever its own layer,
			// so a path with three destinations adds three entries.
			return RoutingTable.Where(path => path.Direction == PduRPath.DirectionType.Receive
				&& path.Source.Layer == layer).SelectMany(path => path.Destinations).ToList();
		}

		#endregion

		/// <summary>
		/// Generates the module view.
		/// </summary>
		public void Generate() {
			// Destination handle ids are counted per direction across all paths in configuration
			// order; e.g. a send path with two destination configs takes 0 and 1, the next send
			// path starts at 2, and receive destinations count separately from 0.
			var sendHandleId = 0;
			var receiveHandleId = 0;
			foreach (var path in pduR.PduRGlobalConfig.PduRRoutingTable.PduRRoutingPath)
			{
				var routing = new PduRPath(path);
				foreach (var dest in path.PduRDestPdu)
				{
					foreach (var config in dest.PduRDestPduConfig)
					{
						var target = new PduRDestPdu(config)
						{
							TargetPduName = dest.GetName(),
							DataProvision = dest.DataProvision,
							HandleId = routing.Direction == PduRPath.DirectionType.Send
								? sendHandleId++ : receiveHandleId++
						};
						routing.Destinations.Add(target);
					}
				}
				RoutingTable.Add(routing);
			}
			// Sorting comes after numbering, so destination ids keep configuration order while
			// paths follow source id order, which Validate's sequence check needs. List.Sort is
			// unstable, so paths with equal source ids may end up in any order.
			RoutingTable.Sort((p1, p2) => p1.Source.HandleId.CompareTo(p2.Source.HandleId));

			// Validate rejects any path whose source or destination layer is missing from
			// SupportedLayers, so these flags decide which routes pass.
			if (pduR.PduRGeneral.PduRComSupport)
			{
				SupportedLayers.Add(EnumPduRLayerType.COM);
				SupportedFunctions.Add(TargetCodeIdentifier.Function_ComRxIndication);
				SupportedFunctions.Add(TargetCodeIdentifier.Function_ComConfirmation);
			}
			if (pduR.PduRGeneral.PduRCanIfSupport)
			{
				SupportedLayers.Add(EnumPduRLayerType.CANIF);
				SupportedFunctions.Add(TargetCodeIdentifier.Function_CanIfTransmit);
			}
			if (pduR.PduRGeneral.PduRLinIfSupport)
			{
				SupportedLayers.Add(EnumPduRLayerType.LINIF);
				SupportedFunctions.Add(TargetCodeIdentifier.Function_LinIfTransmit);
			}
			if (pduR.PduRGeneral.PduRFrIfSupport)
			{
				SupportedLayers.Add(EnumPduRLayerType.FRIF);
				SupportedFunctions.Add(TargetCodeIdentifier.Function_FrIfTransmit);
			}
		}

		/// <summary>
		/// Expects Generate to have run first; on an unfilled table it only checks the zero-cost
		/// flag and may warn that the table is empty.
		/// </summary>
		public void Validate() {
			if (ZeroCostOperation) {
				if (!SingleIf.HasValue) {
					throw new ValidationException(new ZeroCostNoSingleIf());
				}
			}
			// Only a warning, so validation continues; with zero cost operation an empty table is
			// not reported.
			if (!ZeroCostOperation && RoutingTable.Count == 0) {
				new EmptyRoutingTable().Submit();
			}
			var countTx = 0;
			var countRx = 0;

			foreach (PduRPath path in RoutingTable) {
				path.Validate();
				// Ensure that each layer involved is supported.
				if (!SupportedLayers.Contains(path.Source.Layer)
						|| path.Destinations.Any(destPdu => !SupportedLayers.Contains(destPdu.Layer))) {
					// Names the source layer if that layer is unsupported, and otherwise the first
					// unsupported destination layer.
					throw new ValidationException(
						new InvalidLayerDefinition(path.Name, (SupportedLayers.Contains(path.Source.Layer) ? path.Destinations.First(destPdu => !SupportedLayers.Contains(destPdu.Layer)) : path.Source).Layer.ToString()));
				}
				// Check if transmit handle ids are successively.
				if (path.Direction == PduRPath.DirectionType.Send) {
					// With the table sorted, send sources must be exactly 0, 1, 2 and so on; ids
					// 0, 1, 3 fail on the third path because countTx is then 2, and a repeated id
					// fails as well.
					if (path.Source.HandleId != countTx++) {
						throw new ValidationException(new InvalidHandleId(path.Source.Identifier));
					}
				}
				// Check if receive handle ids are successively.
				if (path.Direction == PduRPath.DirectionType.Receive) {
					if (path.Source.HandleId != countRx++) {
						throw new ValidationException(new InvalidHandleId(path.Source.Identifier));
					}
				}
			}
		}
	}
}
