/*
 * Describes the PDU Router module's configuration tree as typed interfaces built on
 * IModuleContainer. The root IPduR exposes a general container of feature switches and a global
 * config whose routing table holds routing paths. Each path has one source PDU and a collection of
 * destination PDUs, and each destination holds a collection of per-layer target entries.
 * Parameters have getters and setters, while sub-containers are getter-only, so through these
 * interfaces callers edit values in place but only navigate the structure. Description attributes
 * carry the parameter texts, and the enums at the end restrict layer, interface and data-provision
 * values.
 */
#region Using Directives

using System;
using System.ComponentModel;

using torneTec.CmnEcuConfigBaseServices;

#endregion

namespace torneTec.Veos.Common.Plugins.PduRCodeGenerator.Definition
{
    /// <summary>
    /// Module-wide switches. The PDUR_* names in the descriptions refer to parameters of this
    /// container, as the "PduRGeneral/PDUR_ZERO_COST_OPERATION" reference in the routing table
    /// description confirms.
    /// </summary>
    public interface IPduRGeneral : IModuleContainer
    {
        /// <summary>
        /// Among the per-module support flags, COM has no counterpart in EnumPduRSingleIf, which
        /// lists only interface modules, while EnumPduRLayerType does include COM.
        /// </summary>
        [Description("Configuration parameter to enable or disable PDU Router support for COM.")]
        bool PduRComSupport
        {
            get;
            set;
        }

        [Description("Switches the Development Error Detection and Notification ON or OFF.")]
        bool PduRDevErrorDetect
        {
            get;
            set;
        }

        /// <summary>
        /// Several switches here, namely the multicast, gateway and IPDUM ones, are described as
        /// requiring this one to be off. Being an interface, this container enforces no such
        /// combination itself.
        /// </summary>
        [Description("All routing paths are implicitly defined and the communication modules directly above or below the PDU Router shall directly call each other without using PDU Router functions (zero cost operation). The configuration parameters PDUR_SINGLE_IF and PDUR_SINGLE_TP are used to specify the related lower layer module.")]
        bool PduRZeroCostOperation
        {
            get;
            set;
        }

        /// <summary>
        /// Nullable, so a configuration may leave the single interface unset; otherwise it holds
        /// CAN_IF, FR_IF or LIN_IF from EnumPduRSingleIf.
        /// </summary>
        [Description("Single interface module in case zero cost operation is enabled (PDUR_ZERO_COST_OPERATION).")]
        EnumPduRSingleIf? PduRSingleIf
        {
            get;
            set;
        }

        [Description("Configuration parameter to enable or disable PDU Router support for multicasts from an upper layer module to interface modules; if PDUR_ZERO_COST_OPERATION is enabled, this parameter has to be disabled.")]
        bool PduRMulticastToIfSupport
        {
            get;
            set;
        }

        /// <summary>
        /// PduRFifoTxBufferSupport and PduRSbTxBufferSupport depend on this flag per their
        /// descriptions, and PduRMemorySize is described as relevant only with it.
        /// </summary>
        [Description("Configuration parameter to enable or disable PDU Router gateway operation; if PDUR_ZERO_COST_OPERATION is enabled, this parameter has to be disabled.\r\nNote: This parameter is currently not supported. Setting this value to true will produce an error during code generation phase.")]
        bool PduRGatewayOperation
        {
            get;
            set;
        }

        [Description("Configuration parameter to enable or disable PDU Router support for IPDUM; if PDUR_ZERO_COST_OPERATION is enabled, this parameter has to be disabled.\r\nNote: This parameter is currently not supported. Setting this value to true will produce an error during code generation phase.")]
        bool PduRIPduMSupport
        {
            get;
            set;
        }

        [Description("Configuration parameter to enable or disable PDU Router support for CAN interface.")]
        bool PduRCanIfSupport
        {
            get;
            set;
        }

        /// <summary>
        /// The CanTp, FrTp and LinTp parameters form parallel groups, but LIN has no CancelReceive
        /// counterpart in this container.
        /// </summary>
        [Description("Specifies if the Can Transport protocol module supports the CancelReceive API or not. Value true the API is supported.\r\nNote: This parameter is currently not supported. Setting this value to true will produce an error during code generation phase.")]
        bool PduRCanTpCancelReceive
        {
            get;
            set;
        }

        [Description("This parameter, if set to true, enables the PduR_CanTpChangeParameterRequest Api for CanTp.\r\nNote: This parameter is currently not supported. Setting this value to true will produce an error during code generation phase.")]
        bool PduRCanTpChangeParameterRequestApi
        {
            get;
            set;
        }

        [Description("Configuration parameter to enable or disable PDU Router support for CAN TP.\r\nNote: This parameter is currently not supported. Setting this value to true will produce an error during code generation phase.")]
        bool PduRCanTpSupport
        {
            get;
            set;
        }

        [Description("Configuration parameter to enable or disable PDU Router support for DCM.\r\nNote: This parameter is currently not supported. Setting this value to true will produce an error during code generation phase.")]
        bool PduRDcmSupport
        {
            get;
            set;
        }

        [Description("Configuration parameter to enable or disable PDU Router support for FIFOs as PDU transmit buffers; if PDUR_GATEWAY_OPERATION is disabled, this parameter has to be disabled.")]
        bool PduRFifoTxBufferSupport
        {
            get;
            set;
        }

        [Description("Configuration parameter to enable or disable PDU Router support for FlexRay interface.")]
        bool PduRFrIfSupport
        {
            get;
            set;
        }

        [Description("Specifies if the Flaxray Transport protocol module supports the CancelReceive API or not. Value true the API is supported.\r\nNote: This parameter is currently not supported. Setting this value to true will produce an error during code generation phase.")]
        bool PduRFrTpCancelReceive
        {
            get;
            set;
        }

        [Description("This parameter, if set to true, enables the PduR_FrTpChangeParameterRequest Api for FrTp.\r\nNote: This parameter is currently not supported. Setting this value to true will produce an error during code generation phase.")]
        bool PduRFrTpChangeParameterRequestApi
        {
            get;
            set;
        }

        [Description("Configuration parameter to enable or disable PDU Router support for FlexRay TP.\r\nNote: This parameter is currently not supported. Setting this value to true will produce an error during code generation phase.")]
        bool PduRFrTpSupport
        {
            get;
            set;
        }

        [Description("Configuration parameter to enable or disable PDU Router support for LIN interface.")]
        bool PduRLinIfSupport
        {
            get;
            set;
        }

        [Description("This parameter, if set to true, enables the PduR_LinTpChangeParameterRequest Api for LinTp.\r\nNote: This parameter is currently not supported. Setting this value to true will produce an error during code generation phase.")]
        bool PduRLinTpChangeParameterRequestApi
        {
            get;
            set;
        }

        [Description("Configuration parameter to enable or disable PDU Router support for LIN TP.\r\nNote: This parameter is currently not supported. Setting this value to true will produce an error during code generation phase.")]
        bool PduRLinTpSupport
        {
            get;
            set;
        }

        /// <summary>
        /// The long type admits any value, negative ones included; no range is declared here.
        /// </summary>
        [Description("Memory size reserved for PDU Router buffers. Only required for gateway operation.\r\nNote: This parameter is currently not supported. The values set will be ignored.")]
        long PduRMemorySize
        {
            get;
            set;
        }

        /// <summary>
        /// The four multicast switches cover "to" and "from" for both interface and TP modules.
        /// IPduRConfiguration exposes only MulticastToIf and MulticastToTp, with no "from"
        /// counterparts.
        /// </summary>
        [Description("Configuration parameter to enable or disable PDU Router support for multicasts from an interface module to upper layer modules or lower layer interface modules; if PDUR_ZERO_COST_OPERATION is enabled, this parameter has to be disabled.")]
        bool PduRMulticastFromIfSupport
        {
            get;
            set;
        }

        [Description("Configuration parameter to enable or disable PDU Router support for multicasts from a TP module to upper layer modules or lower layer TP modules; if PDUR_ZERO_COST_OPERATION is enabled, this parameter has to be disabled.\r\nNote: This parameter is currently not supported. This value will be ignored.")]
        bool PduRMulticastFromTpSupport
        {
            get;
            set;
        }

        [Description("Configuration parameter to enable or disable PDU Router support for multicasts from an upper layer module to TP modules; if PDUR_ZERO_COST_OPERATION is enabled, this parameter has to be disabled.\r\nNote: This parameter is currently not supported. This value will be ignored.")]
        bool PduRMulticastToTpSupport
        {
            get;
            set;
        }

        [Description("Configuration parameter to enable or disable PDU Router support for single buffers as PDU transmit buffers; if PDUR_GATEWAY_OPERATION is disabled, this parameter has to be disabled.\r\nNote: This parameter is currently not supported. This value will be ignored.")]
        bool PduRSbTxBufferSupport
        {
            get;
            set;
        }

        [Description("Activates/Deactivates the Version Info API.")]
        bool PduRVersionInfoApi
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Holds an optional configuration id and the routing table.
    /// </summary>
    public interface IPduRGlobalConfig : IModuleContainer
    {
        /// <summary>
        /// Nullable long, so the id can be absent altogether rather than forced to some numeric
        /// value.
        /// </summary>
        [Description("unique configuration identifier of post-build time configuration; this parameter shall be used if PDUR_ZERO_COST_OPERATION is disabled; otherwise it shall not be used.")]
        long? PduRConfigurationId
        {
            get;
            set;
        }

        /// <summary>
        /// Getter only, so the routing table is reached through the global config and cannot be
        /// swapped through this interface.
        /// </summary>
        [Description("PDU Router routing table is a subcontainer ofPduR. This container shall only be considered by the PDU Router Configuration Generator if PduRGeneral/PDUR_ZERO_COST_OPERATION is disabled.")]
        IPduRRoutingTable PduRRoutingTable
        {
            get;
        }
    }

    public interface IPduRRoutingTable : IModuleContainer
    {
        /// <summary>
        /// Typed as IContainers&lt;IPduRRoutingPath&gt; rather than a single container, the same
        /// pattern used below for destinations and destination configs.
        /// </summary>
        [Description("This container is a subcontainer of PduRRoutingTable and specifies the routing path of a PDU.")]
        IContainers<IPduRRoutingPath> PduRRoutingPath
        {
            get;
        }
    }

    public interface IPduRRoutingPath : IModuleContainer
    {
        /// <summary>
        /// One source container per path against a collection of destinations gives the one-to-many
        /// shape that IPduRPath exposes as Source and Destinations.
        /// </summary>
        [Description("This container is a subcontainer of PduRRoutingPath and specifies the source of the PDU to be routed.")]
        IPduRSrcPdu PduRSrcPdu
        {
            get;
        }

        [Description("This container is a subcontainer of PduRRoutingPath and specifies one destination for the PDU to be routed.")]
        IContainers<IPduRDestPdu> PduRDestPdu
        {
            get;
        }
    }

    /// <summary>
    /// The source carries its layer and handle id directly, whereas a destination keeps its layer
    /// one level deeper, in IPduRDestPduConfig.
    /// </summary>
    public interface IPduRSrcPdu : IModuleContainer
    {
        /// <summary>
        /// A plain settable long, so uniqueness of handle ids across paths is not enforced by this
        /// interface.
        /// </summary>
        [Description("PDU identifier assigned by PDU Router.")]
        long HandleId
        {
            get;
            set;
        }

        [Description("Source layer; identifies the source PDU Layer, i.e. the PDU will be received from.")]
        EnumPduRLayerType PduRLayerType
        {
            get;
            set;
        }

        /// <summary>
        /// Refers to a PDU by string rather than by typed object, so resolving the reference is up
        /// to the consumer.
        /// </summary>
        [Description("Source PDU reference; reference to unique PDU identifier which shall be used for the requested PDU Router operation.")]
        string SrcPduRef
        {
            get;
            set;
        }
    }

    /// <summary>
    /// DataProvision is nullable, so null separates an unset provision from DIRECT, which is the
    /// enum's zero value.
    /// </summary>
    public interface IPduRDestPdu : IModuleContainer
    {
        [Description("Specifies how data are provided: direct (as part of the Transmit call) or via the TriggerTransmit callback function. Only required for non-TP gateway PDUs.")]
        EnumDataProvision? DataProvision
        {
            get;
            set;
        }
        
        /// <summary>
        /// Like SrcPduRef, this is a string reference; the layer and target name that go with it
        /// sit in the nested PduRDestPduConfig entries.
        /// </summary>
        [Description("Destination PDU reference; reference to unique PDU identifier which shall be used by the PDU Router instead of the source PDU ID when calling the related function of the destination module.")]
        string DestPduRef
        {
            get;
            set;
        }

        [Description("")]
        IContainers<IPduRDestPduConfig> PduRDestPduConfig
        {
            get;
        }
    }

    /// <summary>
    /// Pairs a target PDU name with the layer it is sent to; a destination holds these pairs
    /// through its IContainers&lt;IPduRDestPduConfig&gt; property.
    /// </summary>
    public interface IPduRDestPduConfig : IModuleContainer
    {
        [Description("Destination layer; identifies the target PDU name.")]
        string DestLayerPduName
        {
            get;
            set;
        }

        [Description("Destination layer; identifies the target PDU Layer, i.e. the PDU shall be sent to.")]
        EnumPduRLayerType PduRLayerType
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Values are CAN_IF = 0, FR_IF = 1 and LIN_IF = 2. Both spellings and numbers differ from
    /// EnumPduRLayerType, where FRIF is 2 and LINIF is 3, so the two enums cannot be converted by
    /// casting their numeric values.
    /// </summary>
    [Description("Single interface module in case zero cost operation is enabled (PDUR_ZERO_COST_OPERATION).")]
    public enum EnumPduRSingleIf
    {
        CAN_IF = 0,
        FR_IF,
        LIN_IF,
    }

    /// <summary>
    /// DIRECT is 0, so default(EnumDataProvision) is DIRECT, while the nullable DataProvision
    /// property can still express "not set".
    /// </summary>
    [Description("Specifies how data are provided: direct (as part of the Transmit call) or via the TriggerTransmit callback function. Only required for non-TP gateway PDUs.")]
    public enum EnumDataProvision
    {
        DIRECT = 0,
        TRIGGER_TRANSMIT,
    }

    /// <summary>
    /// CANIF = 0, COM = 1, FRIF = 2 and LINIF = 3. The same enum types source and destination
    /// layers and is the argument IPduRConfiguration uses to select per-layer PDU lists.
    /// </summary>
    [Description("Destination layer; identifies the target PDU Layer, i.e. the PDU shall be sent to.")]
    public enum EnumPduRLayerType
    {
        CANIF = 0,
        COM,
        FRIF,
        LINIF,
    }



    /// <summary>
    /// The first attribute names this module's definition path and the second the standard AUTOSAR
    /// PduR definition it refines; the two containers below are the entry points of the whole tree.
    /// </summary>
    [DefinitionRef("/torneTec_Sim/PduR")]
    [RefinedDefinitionRef("/AUTOSAR/PduR")]
    public interface IPduR : IModule
    {
        [Description("This container is a subcontainer of PduR and specifies the general configuration parameters of the PDU Router.")]
        IPduRGeneral PduRGeneral
        {
            get;
        }

        [Description("This container contains the global configuration parameter of the PduR. \r\n                        It is a MultipleConfigurationContainer, i.e. this container and its sub-containers exit once per configuration set.")]
        IPduRGlobalConfig PduRGlobalConfig
        {
            get;
        }
    }
}
