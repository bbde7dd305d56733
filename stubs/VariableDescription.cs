/*
 * Stand-in for the builder's libraries torneTec.Veos.Common.Libraries.BuilderTypes.VariableDescription
 * and .CodeGenerationBase.VariableDescription: the simulator variables a code generator describes,
 * kept as given so the builder can list them.
 */

using System.Collections.Generic;

using torneTec.Veos.Common.Libraries.CodeGenerationBase.VariableDescription;
using torneTec.Veos.Common.Libraries.VeosTypes;

namespace torneTec.Veos.Common.Libraries.BuilderTypes.VariableDescription
{
    /// <summary>
    /// Whether the simulator may write a variable.
    /// </summary>
    public enum VariableWriteAccess
    {
        /// <summary>The variable is read only.</summary>
        NoWriteAccess,
    }

    /// <summary>
    /// A named group of variables that a code generator fills.
    /// </summary>
    public interface IVariableDescriptorGroup
    {
        /// <summary>
        /// Gets or sets the name the builder shows for the group.
        /// </summary>
        string ReadableName { get; set; }

        /// <summary>
        /// Adds a variable to the group.
        /// </summary>
        void AddVariableDescriptor(RawVariableDescriptor descriptor);
    }

    /// <summary>
    /// The builder's group of variables.
    /// </summary>
    public class VariableDescriptorGroup : IVariableDescriptorGroup
    {
        /// <summary>
        /// Initializes a new empty group.
        /// </summary>
        public VariableDescriptorGroup()
        {
            Variables = new List<RawVariableDescriptor>();
        }

        /// <inheritdoc />
        public string ReadableName { get; set; }

        /// <summary>
        /// Gets the variables of the group.
        /// </summary>
        public List<RawVariableDescriptor> Variables { get; private set; }

        /// <inheritdoc />
        public void AddVariableDescriptor(RawVariableDescriptor descriptor)
        {
            Variables.Add(descriptor);
        }
    }
}

namespace torneTec.Veos.Common.Libraries.CodeGenerationBase.VariableDescription
{
    using torneTec.Veos.Common.Libraries.BuilderTypes.VariableDescription;

    /// <summary>
    /// A variable of the generated code that the simulator can access.
    /// </summary>
    public class RawVariableDescriptor
    {
        /// <summary>
        /// Initializes a new variable description.
        /// </summary>
        /// <param name="name">the name shown</param>
        /// <param name="type">the base type</param>
        /// <param name="symbol">the C symbol</param>
        public RawVariableDescriptor(string name, BaseType type, string symbol)
        {
            Name = name;
            Type = type;
            Symbol = symbol;
        }

        /// <summary>Gets the name shown.</summary>
        public string Name { get; private set; }

        /// <summary>Gets the base type.</summary>
        public BaseType Type { get; private set; }

        /// <summary>Gets the C symbol.</summary>
        public string Symbol { get; private set; }

        /// <summary>Gets or sets the symbolic scaling of the value.</summary>
        public SymbolBaseScaling Scaling { get; set; }

        /// <summary>Gets or sets the write access.</summary>
        public VariableWriteAccess WriteAccess { get; set; }
    }

    /// <summary>
    /// Names for the values of a variable.
    /// </summary>
    public class SymbolBaseScaling
    {
        /// <summary>
        /// Initializes a new scaling.
        /// </summary>
        public SymbolBaseScaling(string name)
        {
            Name = name;
            Symbols = new List<KeyValuePair<string, long>>();
        }

        /// <summary>Gets the name of the scaling.</summary>
        public string Name { get; private set; }

        /// <summary>Gets or sets the name of a value without a symbol.</summary>
        public string DefaultValueName { get; set; }

        /// <summary>Gets the symbols with their values.</summary>
        public List<KeyValuePair<string, long>> Symbols { get; private set; }

        /// <summary>
        /// Names a value.
        /// </summary>
        public void AddNewSymbol(string name, long value)
        {
            Symbols.Add(new KeyValuePair<string, long>(name, value));
        }
    }
}
