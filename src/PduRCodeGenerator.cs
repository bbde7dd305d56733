/*
 * AutoSar Pdu-Router C-Code Generator
 */

namespace torneTec.Veos.Common.Plugins.PduRCodeGenerator
{
    using torneTec.Veos.Common.Libraries.BuilderTypes.CodeGeneration;
    using torneTec.Veos.Common.Libraries.BuilderTypes.IO;
    using torneTec.Veos.Common.Libraries.BuilderTypes.VariableDescription;
    using torneTec.Veos.Common.Libraries.CodeGenerationBase.MetaData;
    using torneTec.Veos.Common.Libraries.CodeGenerationBase.VariableDescription;
    using torneTec.Veos.Common.Libraries.VeosTypes;
    using System;
    using Internal.ModuleView;
    using Internal.CompileUnits;

    /// <summary>
    /// Overrides the base.
    /// </summary>
    [CodeGenerationProvider(typeof(Definition.IPduR), "PduRouter")]
    public class PduRCodeGenerator : torneTec.Veos.Common.Libraries.CodeGenerationBase.CodeGeneratorBase<IPduRConfiguration>
    {
        /// <summary>
        /// Module view shared by creation, validation and code generation. It stays null when
        /// creation fails, which makes validation report false.
        /// </summary>
        PduRConfiguration moduleView;

        protected override IPduRConfiguration CreateModuleViewInternal()
        {
            try
            {
                Definition.IPduR pduRConfig = this.Configuration.GetModuleConfigurationByDefinitionReference<Definition.IPduR>("/torneTec_Sim/PduR", true);
                // Generate runs right after construction, so an exception from the lookup, the
                // constructor or Generate all end in the catch below.
                moduleView = new PduRConfiguration(pduRConfig);
                moduleView.Generate();
            }
            catch (Exception)
            {
                // Any failure is swallowed here. The null view is the only signal left for
                // ValidateInternal.
                moduleView = null;
            }

            return moduleView;
        }

        protected override void GetAccessibleVariablesInternal(IVariableDescriptorGroup variables)
        {
            variables.ReadableName = "PduRouter";

            // Symbolic scaling shows raw 0, 1 and 2 as UNINIT, ONLINE and REDUCED. Any other
            // value, for example 7, is shown as INVALID.
            SymbolBaseScaling symState = new SymbolBaseScaling("PduRState_Symbols");
            symState.DefaultValueName = "INVALID";
            symState.AddNewSymbol("UNINIT", 0);
            symState.AddNewSymbol("ONLINE", 1);
            symState.AddNewSymbol("REDUCED", 2);

            // Exposes the uint8 symbol g_PduRState under the name State. It is read-only because
            // write access is disabled.
            variables.AddVariableDescriptor(new RawVariableDescriptor("State", BaseType.UINT8, "g_PduRState") { Scaling = symState, WriteAccess = VariableWriteAccess.NoWriteAccess });
        }

        protected override bool ValidateInternal()
        {
            try
            {
                // A missing view is turned into an exception so that one catch path returns false,
                // the same as a failing Validate call.
                if (moduleView == null)
                {
                    throw new ArgumentNullException();
                }
                moduleView.Validate();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        protected override bool StartCodeGenerationInternal(ICodeFileCollection codeFiles)
        {
            // Hands this generator and the view built earlier to the implementation unit. The
            // method returns true without checking the outcome.
            Save(new PduRImplementation(this, moduleView));

            return true;
        }

    }

}
