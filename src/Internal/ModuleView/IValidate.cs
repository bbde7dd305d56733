/*
 * Declares one parameterless Validate method for types that check themselves.
 */
#region Using Directives


#endregion

namespace torneTec.Veos.Common.Plugins.PduRCodeGenerator.Internal.ModuleView
{
    interface IValidate
    {
        void Validate();
    }
}
