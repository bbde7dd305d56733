/*
 * Appends global variable definitions, each preceded by a comment statement, to a C code module's
 * source file; scalars go through the array path with size zero.
 */
#region Using Directives

using System.Globalization;

using torneTec.Common.CCodeDom;
using torneTec.Common.CCodeDom.CCodeMembers;

#endregion

namespace torneTec.Veos.Common.Plugins.PduRCodeGenerator.Internal.Utilities
{
    public class DeclarationHelper
    {
        public static void AddVariable(CCodeModule codeModule, CCodeTypeReference type, string name, ICCodeExpression value = null, string comment = null)
        {
            AddVariableArray(codeModule, type, name, 0, value, comment);
        }

        public static void AddVariableArray(CCodeModule codeModule, CCodeTypeReference type, string name, int arraySize, ICCodeExpression value = null, string comment = null)
        {
            CCodeVariableDeclarationStatement declarationStatement = new CCodeVariableDeclarationStatement(type, name);
            CCodeVariableDefinitionStatement definitionStatement = new CCodeVariableDefinitionStatement(declarationStatement);

            if (0 < arraySize)
            {
                // With an initializer the size is an empty string, leaving the C bound to be
                // inferred from the initializer; for example, size 4 without a value gives 4.
                declarationStatement.ArraySizes.Add(null == value ? arraySize.ToString(CultureInfo.InvariantCulture) : string.Empty);
            }

            if (null != value)
            {
                definitionStatement.InitExpression = value;
            }

            // A comment statement is appended on every call, even when comment is null, and always
            // just before its definition.
            codeModule.SourceFile.VariableDefinitions.Add(new CCodeCommentStatement(comment));
            codeModule.SourceFile.VariableDefinitions.Add(definitionStatement);
        }
    }
}
