using torneTec.Veos.Common.Libraries.BuilderTypes.CodeGeneration;
using torneTec.Veos.Common.Libraries.CodeGenerationBase.CodeGeneration;
using torneTec.Veos.Common.Plugins.PduRCodeGenerator.Internal.Utilities;

namespace torneTec.Veos.Common.Plugins.PduRCodeGenerator.Internal.CompileUnits {

	/// <summary>
	/// Represents the PduR source code implementation file.
	/// </summary>
	public class PduRImplementation : GeneratedCodeModule
	{
		private readonly IPduRConfiguration configurationView;

		/// <summary>
		/// Initializes a new instance of the <see cref="PduRImplementation" /> class.
		/// </summary>
		/// <param name="generator">the code generator object</param>
		/// <param name="config">the PduR configuration view</param>
		public PduRImplementation(ICodeGenerator generator, IPduRConfiguration config)
			: base("PduR_Cfg", generator) {
			configurationView = config;
		}

		/// <summary>
		/// Fills the generated code file before it is saved.
		/// </summary>
		protected override void OnFileSaving() {
			// Each helper adds its section to the same generated file, one after another, in the
			// order called here.
			ConfigUtil.AddIncludes(GeneratedCodeFile, configurationView);
			ConfigUtil.CreatePduDefinition(GeneratedCodeFile, configurationView);
			ConfigUtil.CreateOperationDefinition(GeneratedCodeFile, configurationView);
			ConfigUtil.CreateTxConfiguration(GeneratedCodeFile, configurationView);
			ConfigUtil.CreateRxConfiguration(GeneratedCodeFile, configurationView);
			// With zero cost operation enabled, only includes, Pdu and operation definitions and
			// the Tx and Rx configurations are emitted; the Ul, function and overall PduR
			// configuration sections are omitted.
			if (!configurationView.ZeroCostOperation) {
				ConfigUtil.CreateUlConfiguration(GeneratedCodeFile, configurationView);
				ConfigUtil.CreateFunctionDefinition(GeneratedCodeFile, configurationView);
				ConfigUtil.CreatePduRConfiguration(GeneratedCodeFile, configurationView);
			}
		}
	}
}
