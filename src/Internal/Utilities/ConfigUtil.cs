/*
 * Turns a PduR routing configuration into C declarations and macros on a code module. Each public
 * static method writes one part of the module: routing tables, PDU handle defines, feature
 * switches, the function-pointer array, the top-level config structure and the includes. They
 * share no state; they meet only through identifier strings. Those are the table names built from
 * the lowercased layer name, and the positions of function names in SupportedFunctions, which
 * CreateFunctionDefinition writes out in that same order. A caller therefore needs all of them on
 * one module for the generated names and indices to agree.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using torneTec.Common.CCodeDom;
using torneTec.Common.CCodeDom.CCodeMembers;
using torneTec.Veos.Common.Plugins.PduRCodeGenerator.Definition;
using torneTec.Veos.Common.Plugins.PduRCodeGenerator.Internal.ModuleView;
using torneTec.Veos.Common.Plugins.PduRCodeGenerator.Messages;

namespace torneTec.Veos.Common.Plugins.PduRCodeGenerator.Internal.Utilities
{
	public class ConfigUtil
	{
		/// <summary>
		/// Builds the upper-layer transmit tables, and only for the COM layer; other layers in
		/// SupportedLayers produce nothing here. Only Send paths whose source is COM are read. Each
		/// destination becomes a pair of its identifier and the index of its lower-layer transmit
		/// function.
		/// </summary>
		public static void CreateUlConfiguration(CCodeModule codeModule, IPduRConfiguration configuration)
		{
			foreach (var layer in configuration.SupportedLayers)
			{
				switch (layer)
				{
					case EnumPduRLayerType.COM:
						{
							var routingTable = new CCodeExpressionCollection();
							var multiRoutingTable = new CCodeExpressionCollection();
							var multiRoutingTableEntries = new CCodeExpressionCollection();

							foreach (var path in configuration.RoutingTable.Where(path => path.Direction == PduRPath.DirectionType.Send && path.Source.Layer == layer))
							{
								foreach (var pdu in path.Destinations)
								{
									// Destinations of a multicast path go into their own flat
									// table, so the destinations of each multicast path sit next
									// to each other in it.
									var usedRoutingTable = path.IsMultiCast ? multiRoutingTable : routingTable;
									var function = string.Empty;

									// Only the three interface layers map to a function; for any
									// other destination layer the function stays empty, and the
									// index becomes whatever SupportedFunctions.IndexOf returns
									// for an empty string.
									switch (pdu.Layer)
									{
										case EnumPduRLayerType.CANIF:
											function = TargetCodeIdentifier.Function_CanIfTransmit;
											break;
										case EnumPduRLayerType.LINIF:
											function = TargetCodeIdentifier.Function_LinIfTransmit;
											break;
										case EnumPduRLayerType.FRIF:
											function = TargetCodeIdentifier.Function_FrIfTransmit;
											break;
									}

									var unicastRouteEntry = new CCodeExpressionCollection();
									unicastRouteEntry.Comment = function;
									unicastRouteEntry.Add(pdu.Identifier);
									unicastRouteEntry.Add(configuration.SupportedFunctions.IndexOf(function));

									usedRoutingTable.Add(unicastRouteEntry);
								}

								if (path.IsMultiCast)
								{
									var multiRouteEntry = new CCodeExpressionCollection
									{
										Comment = TargetCodeIdentifier.Function_MultiIfTransmit
									};

									multiRouteEntry.Add(multiRoutingTableEntries.Count);
									multiRouteEntry.Add(0);

									routingTable.Add(multiRouteEntry);

									var multiRoutingTableEntry = new CCodeExpressionCollection();
									// The descriptor points at this path's first row in the flat
									// multicast table, found by subtracting its destination count
									// from the table's current size. Example: a first path with 2
									// destinations gives start 0 and count 2; a second path with 3
									// destinations takes the size to 5, so start 2 and count 3.
									multiRoutingTableEntry.Add(new CCodeUnaryOperatorExpression(CCodeUnaryOperatorType.AddressOf, new CCodeArrayIndexerExpression(new CCodeVariableReferenceExpression(string.Format("pdur_{0}MultiTxRouting", layer.ToString().ToLower())), multiRoutingTable.Count - path.Destinations.Count)));
									multiRoutingTableEntry.Add(path.Destinations.Count);

									multiRoutingTableEntries.Add(multiRoutingTableEntry);
								}
							}

							// Stays null when a table has no rows, so the pdur_comTx initializer
							// still has a value in every slot.
							var singleRoutingTableIdentifier = TargetCodeIdentifier.Result_Null;
							var multiRoutingTableIdentifier = TargetCodeIdentifier.Result_Null;

							if (routingTable.Count > 0)
							{
								var tableStructureMacroName = string.Format("PDUR_{0}_TX_INIT_STRUCTURE", layer);
								singleRoutingTableIdentifier = string.Format("pdur_{0}TxRouting", layer.ToString().ToLower());
								codeModule.HeaderFile.Defines.Add(new CCodeDefineStatement(tableStructureMacroName, routingTable, CodeComments.UlRoutingTable));
								DeclarationHelper.AddVariableArray(codeModule, new CCodeTypeReference(TargetCodeIdentifier.Type_SingleRouting),
									singleRoutingTableIdentifier, routingTable.Count,
									new CCodePrimitiveExpression(tableStructureMacroName),
									string.Format(CodeComments.TxRoutingTableArray, layer));
							}

							if (multiRoutingTable.Count > 0)
							{
								var tableRoutingStructureMacroName = string.Format("PDUR_{0}MULTI_TX_ROUTING_INIT_STRUCTURE", layer);
								var multiRoutingTableIdentifierRouting = string.Format("pdur_{0}MultiTxRouting", layer.ToString().ToLower());
								// The flat multicast table uses the same element type as the
								// single table, since its rows have the same identifier and
								// function-index pair.
								codeModule.HeaderFile.Defines.Add(new CCodeDefineStatement(tableRoutingStructureMacroName, multiRoutingTable));
								DeclarationHelper.AddVariableArray(codeModule, new CCodeTypeReference(TargetCodeIdentifier.Type_SingleRouting),
									multiRoutingTableIdentifierRouting, multiRoutingTable.Count,
									new CCodePrimitiveExpression(tableRoutingStructureMacroName),
									string.Format(CodeComments.TxRoutingTableArray, "COM Multi Tx"));

								var tableStructureMacroName = string.Format("{0}_MULTI_TX_INIT_STRUCTURE", layer);
								multiRoutingTableIdentifier = string.Format("pdur_{0}MultiTx", layer.ToString().ToLower());
								codeModule.HeaderFile.Defines.Add(new CCodeDefineStatement(tableStructureMacroName, multiRoutingTableEntries));
								DeclarationHelper.AddVariableArray(codeModule, new CCodeTypeReference(TargetCodeIdentifier.Type_MultiCastRouting),
									multiRoutingTableIdentifier, multiRoutingTableEntries.Count,
									new CCodePrimitiveExpression(tableStructureMacroName), null);
							}

							// The second initializer value is emitted only when multicast to
							// interfaces is on, so the struct written depends on that switch.
							var initializerExpressions = new CCodeExpressionCollection { singleRoutingTableIdentifier };

							if (configuration.MulticastToIf)
							{
								initializerExpressions.Add(multiRoutingTableIdentifier);
							}

							DeclarationHelper.AddVariable(codeModule, new CCodeTypeReference(TargetCodeIdentifier.Type_TransmitIf), string.Format("pdur_{0}Tx", layer.ToString().ToLower()), initializerExpressions, null);
						}
						break;
				}
			}
		}

		/// <summary>
		/// In zero-cost mode with a single interface, no table is built. One macro instead renames
		/// that interface's PduR receive indication to the COM receive indication.
		/// </summary>
		public static void CreateRxConfiguration(CCodeModule codeModule, IPduRConfiguration configuration)
		{
			if (configuration.ZeroCostOperation && configuration.SingleIf != null)
			{
				// Builds the interface part of the macro name from the enum name lowercased,
				// title-cased in the current culture and stripped of underscores. For example,
				// CANIF becomes Canif.
				var interfaceMacroBaseName = CultureInfo.CurrentCulture.TextInfo.ToTitleCase(configuration.SingleIf.Value.ToString().ToLower());
				var indicationMacroName = string.Format(TargetCodeIdentifier.Function_PduRRxIndication, interfaceMacroBaseName.Replace("_", string.Empty));

				var indicationMacro = new CCodeDefineStatement(indicationMacroName, new CCodePrimitiveExpression(TargetCodeIdentifier.Function_ComRxIndication));

				codeModule.HeaderFile.Defines.Add(indicationMacro);
			}
			else
			{
				foreach (var layer in configuration.SupportedLayers)
				{
					var routingTable = new CCodeExpressionCollection();

					// Only COM PDUs get a named indication; for any other layer the entry's index
					// is looked up for an empty string.
					foreach (var pdu in configuration.GetRxPdus(layer))
					{
						var routingEntry = new CCodeExpressionCollection();
						var indication = string.Empty;

						switch (pdu.Layer)
						{
							case EnumPduRLayerType.COM:
								indication = TargetCodeIdentifier.Function_ComRxIndication;
								break;
						}

						routingEntry.Comment = indication;
						routingEntry.Add(pdu.Identifier);
						routingEntry.Add(configuration.SupportedFunctions.IndexOf(indication));

						routingTable.Add(routingEntry);
					}

					// The table and its array are declared only when the layer has receive PDUs,
					// so layers with none leave no symbol behind.
					if (routingTable.Count > 0)
					{
						var routingTableStructureMacroName = string.Format("PDUR_{0}_RX_INIT_STRUCTURE", layer);
						var routingTableIdentifier = string.Format("pdur_{0}RxIndicationRouting", layer.ToString().ToLower());
						codeModule.HeaderFile.Defines.Add(new CCodeDefineStatement(routingTableStructureMacroName, routingTable, CodeComments.RxRoutingTable));
						DeclarationHelper.AddVariableArray(codeModule, new CCodeTypeReference(TargetCodeIdentifier.Type_SingleRouting),
							routingTableIdentifier, routingTable.Count,
							new CCodePrimitiveExpression(routingTableStructureMacroName),
							string.Format(CodeComments.RxRoutingTableArray, layer));
					}
				}
			}
		}

		/// <summary>
		/// Mirrors CreateRxConfiguration for transmit confirmations. In zero-cost mode two macros
		/// are emitted together: one maps the interface's PduR confirmation to the COM
		/// confirmation, and one maps the COM transmit function straight to the interface's
		/// transmit.
		/// </summary>
		public static void CreateTxConfiguration(CCodeModule codeModule, IPduRConfiguration configuration)
		{
			if (configuration.ZeroCostOperation && configuration.SingleIf != null)
			{
				var interfaceMacroBaseName = CultureInfo.CurrentCulture.TextInfo.ToTitleCase(configuration.SingleIf.Value.ToString().ToLower());
				var confirmationMacroName = string.Format("PduR_{0}TxConfirmation", interfaceMacroBaseName.Replace("_", string.Empty));
				var transmitMacroName = string.Format("{0}_Transmit", interfaceMacroBaseName.Replace("_", string.Empty));

				var confirmationMacro = new CCodeMultiDefineStatement(
					new CCodeDefineStatement(confirmationMacroName, new CCodePrimitiveExpression(TargetCodeIdentifier.Function_ComConfirmation)),
					new CCodeDefineStatement(TargetCodeIdentifier.Function_ComTransmit,
						new CCodePrimitiveExpression(transmitMacroName))
				) { Comment = CodeComments.ZeroCostOperation };

				codeModule.HeaderFile.Defines.Add(confirmationMacro);
			}
			else
			{
				foreach (var layer in configuration.SupportedLayers)
				{
					var routingTable = new CCodeExpressionCollection();

					foreach (var pdu in configuration.GetTxPdus(layer))
					{
						var routingEntry = new CCodeExpressionCollection();
						var confirmation = string.Empty;

						// As on the receive side, only COM PDUs name a confirmation function.
						switch (pdu.Layer)
						{
							case EnumPduRLayerType.COM:
								confirmation = TargetCodeIdentifier.Function_ComConfirmation;
								break;
						}

						routingEntry.Comment = confirmation;
						routingEntry.Add(pdu.Identifier);
						routingEntry.Add(configuration.SupportedFunctions.IndexOf(confirmation));

						routingTable.Add(routingEntry);
					}

					if (routingTable.Count > 0)
					{
						var routingTableStructureMacroName = string.Format("PDUR_{0}_TX_INIT_STRUCTURE", layer);
						// The array name comes from Identifier_ConfirmRouting, the same format
						// CreatePduRConfiguration uses to refer to this table.
						var routingTableIdentifier = string.Format(TargetCodeIdentifier.Identifier_ConfirmRouting, layer.ToString().ToLower());
						codeModule.HeaderFile.Defines.Add(new CCodeDefineStatement(routingTableStructureMacroName, routingTable, CodeComments.TxRoutingTable));
						DeclarationHelper.AddVariableArray(codeModule, new CCodeTypeReference(TargetCodeIdentifier.Type_SingleRouting),
							routingTableIdentifier, routingTable.Count,
							new CCodePrimitiveExpression(routingTableStructureMacroName),
							string.Format(CodeComments.TxRoutingTableArray, layer));
					}
				}
			}
		}

		/// <summary>
		/// Emits one define per PDU handle: the source of every routing path and each of its
		/// destinations, each mapped to its handle id typed as the PDU id type. Paths are visited
		/// in RoutingTable order, with each source followed by its destinations.
		/// </summary>
		public static void CreatePduDefinition(CCodeModule codeModule, IPduRConfiguration configuration)
		{
			var pduDefinitions = new CCodeMultiDefineStatement {
				Comment = CodeComments.PduDefinition
			};

			// The container is added to the header before it is filled, so the defines appended in
			// the loop are added to the object the header already holds.
			codeModule.HeaderFile.Defines.Add(pduDefinitions);

			foreach (var path in configuration.RoutingTable)
			{
				var pduIdType = new CCodeTypeReference(TargetCodeIdentifier.Type_PduId);
				pduDefinitions.Defines.Add(new CCodeDefineStatement(path.Source.Identifier,
					new CCodePrimitiveExpression(path.Source.HandleId, pduIdType)));

				foreach (var pdu in path.Destinations)
				{
					// Casts each destination to PduRDestPdu to read its target name; a destination
					// of any other runtime type makes the cast throw InvalidCastException.
					pduDefinitions.Defines.Add(new CCodeDefineStatement(((PduRDestPdu)pdu).TargetPduName,
						new CCodePrimitiveExpression(pdu.HandleId, pduIdType)));
				}
			}
		}

		/// <summary>
		/// Writes the feature switches as STD_ON or STD_OFF defines taken from the configuration
		/// flags.
		/// </summary>
		public static void CreateOperationDefinition(CCodeModule codeModule, IPduRConfiguration configuration)
		{
			var operationDefinitions = new CCodeMultiDefineStatement {
				Comment = CodeComments.OperationModes
			};

			codeModule.HeaderFile.Defines.Add(operationDefinitions);

			operationDefinitions.Defines.Add(new CCodeDefineStatement(TargetCodeIdentifier.Identifier_GatewayOperation,
				new CCodePrimitiveExpression(configuration.GatewayOperation ? TargetCodeIdentifier.Result_StdOn : TargetCodeIdentifier.Result_StdOff)));
			operationDefinitions.Defines.Add(new CCodeDefineStatement(TargetCodeIdentifier.Identifier_IpduMSupport,
				new CCodePrimitiveExpression(configuration.IPduMSupport ? TargetCodeIdentifier.Result_StdOn : TargetCodeIdentifier.Result_StdOff)));
			operationDefinitions.Defines.Add(new CCodeDefineStatement(TargetCodeIdentifier.Identifier_ErrorDetection,
				new CCodePrimitiveExpression(configuration.DevErrorDetection ? TargetCodeIdentifier.Result_StdOn : TargetCodeIdentifier.Result_StdOff)));
			operationDefinitions.Defines.Add(new CCodeDefineStatement(TargetCodeIdentifier.Identifier_ZeroCostOperation,
				new CCodePrimitiveExpression(configuration.ZeroCostOperation ? TargetCodeIdentifier.Result_StdOn : TargetCodeIdentifier.Result_StdOff)));
			operationDefinitions.Defines.Add(new CCodeDefineStatement(TargetCodeIdentifier.Identifier_MultiToIfSupport,
				new CCodePrimitiveExpression(configuration.MulticastToIf ? TargetCodeIdentifier.Result_StdOn : TargetCodeIdentifier.Result_StdOff)));
			operationDefinitions.Defines.Add(new CCodeDefineStatement(TargetCodeIdentifier.Identifier_MultiToTpSupport,
				new CCodePrimitiveExpression(configuration.MulticastToTp ? TargetCodeIdentifier.Result_StdOn : TargetCodeIdentifier.Result_StdOff)));
			// CAN NM and FlexRay NM support are written as off whatever the configuration holds.
			operationDefinitions.Defines.Add(new CCodeDefineStatement(TargetCodeIdentifier.Identifier_CanNmSupport,
				new CCodePrimitiveExpression(TargetCodeIdentifier.Result_StdOff)));
			operationDefinitions.Defines.Add(new CCodeDefineStatement(TargetCodeIdentifier.Identifier_FrNmSupport,
				new CCodePrimitiveExpression(TargetCodeIdentifier.Result_StdOff)));

			// One support define is written for every value of the layer enum, not just the
			// configured ones, so layers that are not configured come out explicitly off.
			foreach (EnumPduRLayerType layer in Enum.GetValues(typeof(EnumPduRLayerType)))
			{
				var usageState = configuration.SupportedLayers.Contains(layer) ? TargetCodeIdentifier.Result_StdOn : TargetCodeIdentifier.Result_StdOff;
				operationDefinitions.Defines.Add(new CCodeDefineStatement(string.Format(TargetCodeIdentifier.Identifier_InterfaceSupport, layer),
					new CCodePrimitiveExpression(usageState)));
			}
		}

		/// <summary>
		/// Builds the PduR configuration initializer from two lists. The first holds the counts for
		/// every layer, in SupportedLayers order. The second is the function table, and it is
		/// appended only after all counts. Example with layers COM then CANIF: COM route count,
		/// CANIF Tx count, CANIF Rx count, the target-function array, the address of pdur_comTx,
		/// then the CANIF confirm-routing table or NULL, and the CANIF Rx indication table or NULL.
		/// </summary>
		public static void CreatePduRConfiguration(CCodeModule codeModule, IPduRConfiguration configuration)
		{
			var configStructure = new CCodeExpressionCollection();
			var functionTable = new CCodeExpressionCollection();

			functionTable.Add(new CCodePrimitiveExpression(TargetCodeIdentifier.Identifier_TargetFunctions));

			foreach (var layer in configuration.SupportedLayers)
			{
				// Counts destinations in this layer across all paths, and separately counts paths
				// whose source is in this layer; for non-COM layers these stand for the Tx and Rx
				// sides.
				var pduCount = configuration.RoutingTable.SelectMany(path => path.Destinations).Count(pdu => pdu.Layer == layer);
				var pduRouteCount = configuration.RoutingTable.Count(path => path.Source.Layer == layer);

				if (layer == EnumPduRLayerType.COM)
				{
					// COM always points at pdur_comTx, which CreateUlConfiguration declares for
					// every configured COM layer.
					var functionTableEntry = new CCodeUnaryOperatorExpression(CCodeUnaryOperatorType.AddressOf, new CCodeVariableReferenceExpression("pdur_comTx"));

					functionTable.Add(functionTableEntry);
					configStructure.Add(new CCodePrimitiveExpression(pduRouteCount, "COM Tx"));
				}
				else
				{
					// Table names are rebuilt from the layer name here, so they must keep matching
					// the names declared by the Tx and Rx table builders.
					if (pduCount > 0)
					{
						var transmitStructureIdentifier = string.Format(TargetCodeIdentifier.Identifier_ConfirmRouting, layer.ToString().ToLower());
						functionTable.Add(new CCodeVariableReferenceExpression(transmitStructureIdentifier));
					}
					else
						functionTable.Add(new CCodePrimitiveExpression(TargetCodeIdentifier.Result_Null, layer + " Tx"));

					if (pduRouteCount > 0)
					{
						var indicationStructureIdentifier = string.Format("pdur_{0}RxIndicationRouting", layer.ToString().ToLower());
						functionTable.Add(new CCodeVariableReferenceExpression(indicationStructureIdentifier));
					}
					else
						functionTable.Add(new CCodePrimitiveExpression(TargetCodeIdentifier.Result_Null, layer + " Rx"));

					configStructure.Add(new CCodePrimitiveExpression(pduCount, layer + " Tx"));
					configStructure.Add(new CCodePrimitiveExpression(pduRouteCount, layer + " Rx"));
				}
			}

			// The function table follows the counts, so the element order here must match the
			// member order of the C config structure.
			configStructure.AddRange(functionTable);

			DeclarationHelper.AddVariable(codeModule, new CCodeTypeReference(TargetCodeIdentifier.Type_PduRConfig),
				TargetCodeIdentifier.Identifier_PduRConfig, configStructure,
				CodeComments.PduRConfig);
		}

		/// <summary>
		/// Writes SupportedFunctions, in list order and each cast to the target-function type, as
		/// the array the routing entries index into. Reordering SupportedFunctions therefore
		/// changes the meaning of every function index written by the table builders.
		/// </summary>
		public static void CreateFunctionDefinition(CCodeModule codeModule, IPduRConfiguration configuration)
		{
			var interfaceFunctions = new CCodeExpressionCollection();

			interfaceFunctions.AddRange(configuration.SupportedFunctions.Select(function =>
				new CCodeCastExpression(new CCodeTypeReference(TargetCodeIdentifier.Type_TargetFunction),
					new CCodePrimitiveExpression(function))));

			DeclarationHelper.AddVariableArray(codeModule, new CCodeTypeReference(TargetCodeIdentifier.Type_TargetFunction),
				TargetCodeIdentifier.Identifier_TargetFunctions, interfaceFunctions.Count,
				interfaceFunctions, CodeComments.FunctionArray);
		}

		public static void AddIncludes(CCodeModule codeModule, IPduRConfiguration configuration)
		{
			// In zero-cost mode the includes go into the header, because the macros emitted in
			// that mode refer straight to interface functions; otherwise they go into the source
			// file.
			var codeFileBlock = configuration.ZeroCostOperation ? codeModule.HeaderFile.Includes : codeModule.SourceFile.Includes;

			// Clears the chosen block first, so any includes already in it are dropped.
			codeFileBlock.Clear();
			codeFileBlock.Add(new CCodeIncludeStatement("PduR.h"));

			foreach (var layer in configuration.SupportedLayers)
			{
				string interfaceHeaderFile;
				switch (layer)
				{
					case EnumPduRLayerType.CANIF:
						interfaceHeaderFile = "CanIf.h";
						break;
					case EnumPduRLayerType.LINIF:
						interfaceHeaderFile = "LinIf.h";
						break;
					case EnumPduRLayerType.FRIF:
						interfaceHeaderFile = "FrIf.h";
						break;
					// COM, and any layer not listed above, falls back to Com.h, so several such
					// layers add the same include more than once.
					default:
						interfaceHeaderFile = "Com.h";
						break;
				}

				codeFileBlock.Add(new CCodeIncludeStatement(interfaceHeaderFile));
			}
		}
	}
}
