/*
 * Declares the read-only view that code generation consumes. It exposes feature switches, the
 * optional single interface, supported layers and functions, and a routing table. Each path in
 * that table links one source PDU to a list of destination PDUs, and every PDU is described by its
 * identifier, layer and handle id.
 */
#region Using Directives

using System.Collections.Generic;
using System.Xml.Serialization;

using torneTec.CmnEcuConfigBaseServices;
using torneTec.Veos.Common.Plugins.PduRCodeGenerator.Definition;
using torneTec.Veos.Common.Plugins.PduRCodeGenerator.Internal;
using torneTec.Veos.Common.Plugins.PduRCodeGenerator.Internal.ModuleView;

#endregion

namespace torneTec.Veos.Common.Plugins.PduRCodeGenerator
{
    public interface IPduRConfiguration
    {
        EnumPduRSingleIf? SingleIf { get; }
        List<IPduRPath> RoutingTable { get; }
        ISet<EnumPduRLayerType> SupportedLayers { get; }
        List<string> SupportedFunctions { get; }

        bool GatewayOperation { get; }
        bool IPduMSupport { get; }
        bool DevErrorDetection { get; }
        bool ZeroCostOperation { get; }
        bool MulticastToIf { get; }
        bool MulticastToTp { get; }

        /// <summary>
        /// Both queries take the layer as an argument, so callers fetch sent and received PDUs one
        /// layer at a time.
        /// </summary>
        List<IPduRPdu> GetTxPdus(EnumPduRLayerType layer);
        List<IPduRPdu> GetRxPdus(EnumPduRLayerType layer);
    }

    public interface IPduRPath
    {
        PduRPath.DirectionType Direction { get; }
        IPduRPdu Source { get; }
        List<IPduRPdu> Destinations { get; }
        bool IsMultiCast { get; }
    }

    public interface IPduRPdu
    {
        string Identifier { get; }
        EnumPduRLayerType Layer { get; }
        long HandleId { get; }
    }
}
