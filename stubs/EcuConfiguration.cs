/*
 * Stand-in for the builder's library torneTec.CmnEcuConfigBaseServices: reads an ECU
 * configuration XML file and answers its modules through the plug-in's definition interfaces.
 * <EcuConfiguration><Module Name="PduR" DefinitionRef="/torneTec_Sim/PduR">containers</Module></EcuConfiguration>
 * A container is an element with a Name attribute; a parameter is a child element holding its value.
 */

using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace torneTec.CmnEcuConfigBaseServices
{
    /// <summary>
    /// A container of an ECU configuration module.
    /// </summary>
    public interface IModuleContainer
    {
        /// <summary>
        /// Gets the short name of the container.
        /// </summary>
        string GetName();
    }

    /// <summary>
    /// An ECU configuration module.
    /// </summary>
    public interface IModule : IModuleContainer
    {
    }

    /// <summary>
    /// The containers of one kind below a container.
    /// </summary>
    public interface IContainers<T> : IEnumerable<T>
    {
        /// <summary>
        /// Gets the number of containers.
        /// </summary>
        int Count { get; }
    }

    /// <summary>
    /// Names the module definition that a module interface stands for.
    /// </summary>
    [AttributeUsage(AttributeTargets.Interface)]
    public class DefinitionRefAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance with the definition reference.
        /// </summary>
        public DefinitionRefAttribute(string definitionRef)
        {
            DefinitionRef = definitionRef;
        }

        /// <summary>
        /// Gets the definition reference.
        /// </summary>
        public string DefinitionRef { get; private set; }
    }

    /// <summary>
    /// Names the standard module definition that a module definition refines.
    /// </summary>
    [AttributeUsage(AttributeTargets.Interface)]
    public class RefinedDefinitionRefAttribute : DefinitionRefAttribute
    {
        /// <summary>
        /// Initializes a new instance with the refined definition reference.
        /// </summary>
        public RefinedDefinitionRefAttribute(string definitionRef)
            : base(definitionRef)
        {
        }
    }

    /// <summary>
    /// An ECU configuration read from an XML file.
    /// </summary>
    public class EcuConfiguration
    {
        private readonly XElement root;

        /// <summary>
        /// Reads the ECU configuration file.
        /// </summary>
        /// <param name="fileName">the XML file</param>
        public EcuConfiguration(string fileName)
        {
            root = XDocument.Load(fileName).Root;
        }

        /// <summary>
        /// Answers the module with the given definition reference, or null when there is none.
        /// </summary>
        /// <typeparam name="T">the module's definition interface</typeparam>
        /// <param name="definitionRef">the definition reference</param>
        /// <param name="required">whether the caller needs the module; the stand-in answers null for a missing one all the same</param>
        public T GetModuleConfigurationByDefinitionReference<T>(string definitionRef, bool required) where T : class, IModule
        {
            var module = root.Elements("Module").FirstOrDefault(element => (string)element.Attribute("DefinitionRef") == definitionRef);
            return module == null ? null : (T)ContainerProxy.Create(typeof(T), module);
        }
    }

    /// <summary>
    /// The list behind an <see cref="IContainers{T}" /> property.
    /// </summary>
    internal class ContainerList<T> : List<T>, IContainers<T>
    {
    }

    /// <summary>
    /// Answers the properties of a container interface from its XML element.
    /// </summary>
    internal class ContainerProxy : DispatchProxy
    {
        private XElement element;

        internal static object Create(Type definition, XElement element)
        {
            var proxy = DispatchProxy.Create(definition, typeof(ContainerProxy));
            ((ContainerProxy)proxy).element = element;
            return proxy;
        }

        /// <inheritdoc />
        protected override object Invoke(MethodInfo targetMethod, object[] args)
        {
            if (targetMethod.Name == "GetName")
            {
                return (string)element.Attribute("Name");
            }
            var name = targetMethod.Name.Substring("get_".Length);
            var type = targetMethod.ReturnType;
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IContainers<>))
            {
                var itemType = type.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(typeof(ContainerList<>).MakeGenericType(itemType));
                foreach (var child in element.Elements(name))
                {
                    list.Add(Create(itemType, child));
                }
                return list;
            }
            var value = element.Element(name);
            if (type.IsInterface)
            {
                return value == null ? null : Create(type, value);
            }
            if (value == null)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            var valueType = Nullable.GetUnderlyingType(type) ?? type;
            return valueType.IsEnum
                ? Enum.Parse(valueType, value.Value.Trim())
                : Convert.ChangeType(value.Value.Trim(), valueType, CultureInfo.InvariantCulture);
        }
    }
}
