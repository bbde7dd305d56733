/*
 * Drives the PduR code generator in the builder's order: ECU configuration file, module view,
 * validation, then code generation into a temporary folder. The tests check the generated
 * PduR_Cfg.h and PduR_Cfg.c text, the single builder message that each invalid configuration
 * raises, and the state variable the generator describes. Two helpers build the configuration XML,
 * and the example tests use them too. Generate clears the shared RawBuilderMessage.Submitted list
 * before each run, so the tests must not run in parallel.
 */
using System.IO;
using System.Linq;
using torneTec.CmnEcuConfigBaseServices;
using torneTec.Veos.Common.Libraries.BuilderCore.Messages;
using torneTec.Veos.Common.Libraries.BuilderTypes.CodeGeneration;
using torneTec.Veos.Common.Libraries.BuilderTypes.IO;
using torneTec.Veos.Common.Libraries.BuilderTypes.VariableDescription;
using torneTec.Veos.Common.Libraries.VeosTypes;
using Xunit;

// The builder's message list is shared: tests run one after the other.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace torneTec.Veos.Common.Plugins.PduRCodeGenerator.Tests
{
    public class PduRCodeGeneratorTests
    {
        /// <summary>
        /// Enables every layer the tests route between (COM, CANIF, LINIF and FRIF); tests add
        /// further general parameters by appending to this string.
        /// </summary>
        const string AllLayers = "<PduRComSupport>true</PduRComSupport><PduRCanIfSupport>true</PduRCanIfSupport>"
            + "<PduRLinIfSupport>true</PduRLinIfSupport><PduRFrIfSupport>true</PduRFrIfSupport>";

        /// <summary>A routing path; a destination is "LAYER:DestLayerPduName".</summary>
        internal static string RoutingPath(string name, long handleId, string layer, params string[] destinations)
        {
            // Each destination is split at its colons into a layer and a name. For example,
            // RoutingPath("Speed", 0, "COM", "CANIF:CanIf_Speed") gives source PduR_Speed with
            // handle id 0 on COM and one destination PduR_Speed_CANIF whose DestLayerPduName is
            // CanIf_Speed. Without destinations only the source is written, and "CANIF:" gives an
            // empty DestLayerPduName.
            return "<PduRRoutingPath Name=\"" + name + "\"><PduRSrcPdu Name=\"PduR_" + name + "\"><HandleId>" + handleId
                + "</HandleId><PduRLayerType>" + layer + "</PduRLayerType></PduRSrcPdu>"
                + string.Concat(destinations.Select(destination => destination.Split(':')).Select(destination =>
                    "<PduRDestPdu Name=\"PduR_" + name + "_" + destination[0] + "\"><PduRDestPduConfig Name=\"" + name
                    + "\"><DestLayerPduName>" + destination[1] + "</DestLayerPduName><PduRLayerType>" + destination[0]
                    + "</PduRLayerType></PduRDestPduConfig></PduRDestPdu>"))
                + "</PduRRoutingPath>";
        }

        /// <summary>A PduR module with the general parameters and the routing paths, written to a file.</summary>
        internal static string ConfigurationFile(string general, params string[] paths)
        {
            var file = Path.GetTempFileName();
            // A null general omits the PduRGeneral container entirely, which the
            // no-general-container case relies on; an empty string would still write an empty
            // container.
            File.WriteAllText(file, "<EcuConfiguration><Module Name=\"PduR\" DefinitionRef=\"/torneTec_Sim/PduR\">"
                + (general == null ? string.Empty : "<PduRGeneral Name=\"PduRGeneral\">" + general + "</PduRGeneral>")
                + "<PduRGlobalConfig Name=\"PduRGlobalConfig\"><PduRRoutingTable Name=\"PduRRoutingTable\">"
                + string.Concat(paths) + "</PduRRoutingTable></PduRGlobalConfig></Module></EcuConfiguration>");
            return file;
        }

        /// <summary>Runs the generator as the builder does; answers the header and source, or nulls when validation fails.</summary>
        static (string Header, string Source) Generate(string general, params string[] paths)
        {
            // Clearing first leaves only this run's messages in the shared list, which the
            // validation tests read with Assert.Single.
            RawBuilderMessage.Submitted.Clear();
            ICodeGenerator generator = new PduRCodeGenerator();
            generator.Configuration = new EcuConfiguration(ConfigurationFile(general, paths));
            generator.CreateModuleView();
            // A failed validation returns two nulls without generating any code, so callers test
            // Header for null.
            if (!generator.Validate())
            {
                return (null, null);
            }
            // Each run writes into its own new temporary folder, so Single finds exactly one
            // header and one source; it throws if a file is missing or repeated.
            var codeFiles = new CodeFileCollection(Directory.CreateTempSubdirectory().FullName);
            // A configuration that passed validation must also generate successfully.
            Assert.True(generator.StartCodeGeneration(codeFiles));
            return (File.ReadAllText(codeFiles.Files.Single(file => file.EndsWith("PduR_Cfg.h"))),
                File.ReadAllText(codeFiles.Files.Single(file => file.EndsWith("PduR_Cfg.c"))));
        }

        [Fact]
        public void GeneratesRoutingTablesForEachLayerInBothDirections()
        {
            // Three COM sources each go to one lower layer, and one source in each lower layer
            // goes to COM; each source layer numbers its handle ids from 0.
            var (header, source) = Generate(AllLayers + "<PduRDevErrorDetect>true</PduRDevErrorDetect>",
                RoutingPath("EngineSpeed", 0, "COM", "CANIF:CanIf_EngineSpeed"),
                RoutingPath("SeatPosition", 1, "COM", "LINIF:LinIf_SeatPosition"),
                RoutingPath("BrakeTorque", 2, "COM", "FRIF:FrIf_BrakeTorque"),
                RoutingPath("WheelSpeed", 0, "CANIF", "COM:Com_WheelSpeed"),
                RoutingPath("DoorState", 1, "LINIF", "COM:Com_DoorState"),
                RoutingPath("YawRate", 2, "FRIF", "COM:Com_YawRate"));

            // Both the source define and the destination define, named from the source plus the
            // layer, carry the path's handle id here.
            Assert.Contains("#define PduR_SeatPosition ((PduIdType)1)\n#define PduR_SeatPosition_LINIF ((PduIdType)1)\n", header);
            Assert.Contains("#define PduR_YawRate_COM ((PduIdType)2)\n", header);
            // PduRDevErrorDetect set to true gives STD_ON, while zero cost operation, which is not
            // given, comes out STD_OFF.
            Assert.Contains("#define PDUR_DEV_ERROR_DETECT STD_ON\n#define PDUR_ZERO_COST_OPERATION STD_OFF\n", header);
            Assert.Contains("#define PDUR_LINIF_SUPPORT STD_ON\n", header);
            // The LINIF Tx confirmation routes back to the COM source PduR_SeatPosition. The 1 is
            // the position of Com_TxConfirmation in pdur_targetFunctions, which the trailing
            // comment names.
            Assert.Contains("#define PDUR_LINIF_TX_INIT_STRUCTURE { \\\n    { PduR_SeatPosition, 1 } /* Com_TxConfirmation */ \\\n}", header);
            // The FRIF Rx entry targets the COM destination Com_YawRate with index 0, which is
            // Com_RxIndication.
            Assert.Contains("#define PDUR_FRIF_RX_INIT_STRUCTURE { \\\n    { Com_YawRate, 0 } /* Com_RxIndication */ \\\n}", header);
            // The COM Tx table has one row per COM path in handle-id order, using target indices
            // 2, 3 and 4 for the CanIf, LinIf and FrIf transmit functions.
            Assert.Contains("{ CanIf_EngineSpeed, 2 } /* CanIf_Transmit */, \\\n    { LinIf_SeatPosition, 3 } /* LinIf_Transmit */, \\\n"
                + "    { FrIf_BrakeTorque, 4 } /* FrIf_Transmit */ \\\n}", header);
            Assert.Contains("#include \"PduR.h\"\n#include \"Com.h\"\n#include \"CanIf.h\"\n", source);
            Assert.Contains("PduR_SingleRoutingType pdur_canifTxConfirmRouting[] = PDUR_CANIF_TX_INIT_STRUCTURE;", source);
            Assert.Contains("PduR_SingleRoutingType pdur_canifRxIndicationRouting[] = PDUR_CANIF_RX_INIT_STRUCTURE;", source);
            Assert.Contains("PduR_TransmitIfType pdur_comTx = { pdur_comTxRouting };", source);
            // This order fixes every target index used in the routing tables, from
            // Com_RxIndication at 0 to FrIf_Transmit at 4.
            Assert.Contains("PduR_TargetFunctionType pdur_targetFunctions[] = { (PduR_TargetFunctionType)Com_RxIndication, "
                + "(PduR_TargetFunctionType)Com_TxConfirmation, (PduR_TargetFunctionType)CanIf_Transmit, "
                + "(PduR_TargetFunctionType)LinIf_Transmit, (PduR_TargetFunctionType)FrIf_Transmit };", source);
            // There are 3 COM Tx rows for the three COM sources and 1 row per direction for each
            // lower layer, followed by the target functions and the tables in the same layer
            // order.
            Assert.Contains("PduR_ConfigType pdur_config = { 3 /* COM Tx */, 1 /* CANIF Tx */, 1 /* CANIF Rx */, 1 /* LINIF Tx */, "
                + "1 /* LINIF Rx */, 1 /* FRIF Tx */, 1 /* FRIF Rx */, pdur_targetFunctions, &pdur_comTx, pdur_canifTxConfirmRouting, "
                + "pdur_canifRxIndicationRouting, pdur_linifTxConfirmRouting, pdur_linifRxIndicationRouting, "
                + "pdur_frifTxConfirmRouting, pdur_frifRxIndicationRouting };", source);
        }

        [Fact]
        public void MulticastPathsGetMulticastTablesThatComTxReaches()
        {
            // EngineSpeed has one destination, while VehicleSpeed and Odometer have two each,
            // which makes them the multicast paths.
            var (header, source) = Generate(AllLayers + "<PduRMulticastToIfSupport>true</PduRMulticastToIfSupport>",
                RoutingPath("EngineSpeed", 0, "COM", "CANIF:CanIf_EngineSpeed"),
                RoutingPath("VehicleSpeed", 1, "COM", "CANIF:CanIf_VehicleSpeed", "FRIF:FrIf_VehicleSpeed"),
                RoutingPath("Odometer", 2, "COM", "LINIF:LinIf_Odometer", "FRIF:FrIf_Odometer"));

            Assert.Contains("#define PDUR_MULTICAST_TO_IF_SUPPORT STD_ON\n", header);
            // In the COM Tx table the multicast paths become MIf_Transmit rows whose first number
            // counts them in path order: 0 for VehicleSpeed and 1 for Odometer.
            Assert.Contains("{ CanIf_EngineSpeed, 2 } /* CanIf_Transmit */, \\\n    { 0, 0 } /* MIf_Transmit */, \\\n"
                + "    { 1, 0 } /* MIf_Transmit */ \\\n}", header);
            // The destinations of all multicast paths are flattened into one table in path order
            // and then destination order: VehicleSpeed's CANIF and FRIF, then Odometer's LINIF and
            // FRIF.
            Assert.Contains("#define PDUR_COMMULTI_TX_ROUTING_INIT_STRUCTURE { \\\n    { CanIf_VehicleSpeed, 2 } /* CanIf_Transmit */, \\\n"
                + "    { FrIf_VehicleSpeed, 4 } /* FrIf_Transmit */, \\\n    { LinIf_Odometer, 3 } /* LinIf_Transmit */, \\\n", header);
            // Each multicast entry gives its path's first row in the flattened table and its
            // count: VehicleSpeed starts at row 0 with 2, and Odometer starts at row 0 + 2 = 2
            // with 2.
            Assert.Contains("#define COM_MULTI_TX_INIT_STRUCTURE { \\\n    { &pdur_comMultiTxRouting[0], 2 }, \\\n"
                + "    { &pdur_comMultiTxRouting[2], 2 } \\\n}", header);
            Assert.Contains("PduR_SingleRoutingType pdur_comMultiTxRouting[] = PDUR_COMMULTI_TX_ROUTING_INIT_STRUCTURE;", source);
            Assert.Contains("PduR_MultiCastRoutingType pdur_comMultiTx[] = COM_MULTI_TX_INIT_STRUCTURE;", source);
            // With multicast support, pdur_comTx gains pdur_comMultiTx as a second member.
            Assert.Contains("PduR_TransmitIfType pdur_comTx = { pdur_comTxRouting, pdur_comMultiTx };", source);
        }

        [Fact]
        public void ZeroCostOperationWithSingleInterfaceGivesDirectMacros()
        {
            // Zero cost operation requires a single interface, which is CAN_IF here.
            var (header, source) = Generate(AllLayers + "<PduRZeroCostOperation>true</PduRZeroCostOperation><PduRSingleIf>CAN_IF</PduRSingleIf>",
                RoutingPath("EngineSpeed", 0, "COM", "CANIF:CanIf_EngineSpeed"));

            Assert.Contains("#define PDUR_CFG_H\n\n#include \"PduR.h\"\n", header);
            Assert.Contains("#define PDUR_ZERO_COST_OPERATION STD_ON\n", header);
            // Calls are mapped directly by macros, for example Com_Transmit to CanIf_Transmit, so
            // the header has no init structures and the source has no pdur_ tables.
            Assert.Contains("#define PduR_CanIfTxConfirmation Com_TxConfirmation\n#define Com_Transmit CanIf_Transmit\n", header);
            Assert.Contains("#define PduR_CanIfRxIndication Com_RxIndication\n", header);
            Assert.DoesNotContain("INIT_STRUCTURE", header);
            Assert.DoesNotContain("pdur_", source);
        }

        /// <summary>
        /// Each row names a fault, the message code that validation must raise, and that message's
        /// parameters joined with a comma and a space.
        /// </summary>
        [Theory]
        [InlineData("no general container", 1, "")]
        [InlineData("path without destination", 6, "Speed")]
        [InlineData("zero cost without single interface", 8, "")]
        [InlineData("layer not supported", 3, "Speed, LINIF")]
        [InlineData("handle ids not successive", 2, "PduR_Speed")]
        [InlineData("source without name", 5, "0")]
        [InlineData("destination without name", 4, "Speed")]
        public void InvalidConfigurationFailsValidationWithItsMessage(string fault, int messageCode, string parameters)
        {
            // Only these three faults change the general container; the other cases keep all
            // layers enabled.
            var general = fault == "no general container" ? null
                : fault == "zero cost without single interface" ? AllLayers + "<PduRZeroCostOperation>true</PduRZeroCostOperation>"
                : fault == "layer not supported" ? "<PduRComSupport>true</PduRComSupport><PduRCanIfSupport>true</PduRCanIfSupport>"
                : AllLayers;
            // A path without destinations gives message 6 with the path name, and a lone path with
            // handle id 1 gives message 2 with the source name.
            var path = fault == "path without destination" ? RoutingPath("Speed", 0, "COM")
                : fault == "layer not supported" ? RoutingPath("Speed", 0, "COM", "LINIF:LinIf_Speed")
                : fault == "handle ids not successive" ? RoutingPath("Speed", 1, "COM", "CANIF:CanIf_Speed")
                : fault == "source without name" ? RoutingPath("Speed", 0, "COM", "CANIF:CanIf_Speed").Replace(" Name=\"PduR_Speed\"", string.Empty)
                : fault == "destination without name" ? RoutingPath("Speed", 0, "COM", "CANIF:")
                : RoutingPath("Speed", 0, "COM", "CANIF:CanIf_Speed");

            // A null header means validation failed, and exactly one message must have been
            // raised, as an error.
            Assert.Null(Generate(general, path).Header);
            var message = Assert.Single(RawBuilderMessage.Submitted);
            Assert.Equal(Severity.Error, message.Severity);
            Assert.Equal(messageCode, message.MessageCode);
            // Codes 1 and 8 carry no parameters, so their joined text is empty.
            Assert.Equal(parameters, string.Join(", ", message.Parameters));
        }

        [Fact]
        public void EmptyRoutingTableOnlyWarns()
        {
            // With no routing paths, validation still passes and code is generated, but a single
            // warning with code 7 is raised.
            var (header, _) = Generate(AllLayers);

            Assert.NotNull(header);
            var message = Assert.Single(RawBuilderMessage.Submitted);
            Assert.Equal(Severity.Warning, message.Severity);
            Assert.Equal(7, message.MessageCode);
        }

        [Fact]
        public void DescribesThePduRStateVariable()
        {
            // The generator is asked for its variables without any configuration set.
            var variables = new VariableDescriptorGroup();
            ((ICodeGenerator)new PduRCodeGenerator()).GetAccessibleVariables(variables);

            Assert.Equal("PduRouter", variables.ReadableName);
            var state = Assert.Single(variables.Variables);
            Assert.Equal(("State", BaseType.UINT8, "g_PduRState", VariableWriteAccess.NoWriteAccess),
                (state.Name, state.Type, state.Symbol, state.WriteAccess));
            // The scaling names 0, 1 and 2 as UNINIT, ONLINE and REDUCED, and any other value is
            // shown as INVALID.
            Assert.Equal("INVALID", state.Scaling.DefaultValueName);
            Assert.Equal(new[] { "UNINIT=0", "ONLINE=1", "REDUCED=2" }, state.Scaling.Symbols.Select(symbol => symbol.Key + "=" + symbol.Value));
        }
    }
}
