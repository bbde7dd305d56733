/*
 * Stand-in for the builder's libraries torneTec.Veos.Common.Libraries.BuilderTypes.CodeGeneration,
 * .BuilderTypes.IO, .CodeGenerationBase, .CodeGenerationBase.MetaData and .CodeGenerationBase.CodeGeneration:
 * the calls the builder makes on a code generator, and the saving of the C files it generates.
 */

using System;
using System.Collections.Generic;
using System.IO;

using torneTec.CmnEcuConfigBaseServices;
using torneTec.Common.CCodeDom;
using torneTec.Veos.Common.Libraries.BuilderTypes.CodeGeneration;
using torneTec.Veos.Common.Libraries.BuilderTypes.IO;
using torneTec.Veos.Common.Libraries.BuilderTypes.VariableDescription;
using torneTec.Veos.Common.Libraries.CodeGenerationBase.CodeGeneration;

namespace torneTec.Veos.Common.Libraries.BuilderTypes.CodeGeneration
{
    /// <summary>
    /// The calls the builder makes on a code generator, in this order.
    /// </summary>
    public interface ICodeGenerator
    {
        /// <summary>
        /// Gets or sets the ECU configuration the builder hands in.
        /// </summary>
        EcuConfiguration Configuration { get; set; }

        /// <summary>
        /// Builds the generator's view of its module configuration.
        /// </summary>
        object CreateModuleView();

        /// <summary>
        /// Describes the variables the simulator can access.
        /// </summary>
        void GetAccessibleVariables(IVariableDescriptorGroup variables);

        /// <summary>
        /// Validates the module view; false fails the build.
        /// </summary>
        bool Validate();

        /// <summary>
        /// Generates the code files into the collection.
        /// </summary>
        bool StartCodeGeneration(ICodeFileCollection codeFiles);
    }
}

namespace torneTec.Veos.Common.Libraries.BuilderTypes.IO
{
    /// <summary>
    /// The builder's collection of generated files.
    /// </summary>
    public interface ICodeFileCollection
    {
        /// <summary>
        /// Gets the folder the files go to.
        /// </summary>
        string Folder { get; }

        /// <summary>
        /// Gets the files written.
        /// </summary>
        List<string> Files { get; }
    }

    /// <summary>
    /// Generated files in one folder.
    /// </summary>
    public class CodeFileCollection : ICodeFileCollection
    {
        /// <summary>
        /// Initializes a new collection for the folder.
        /// </summary>
        public CodeFileCollection(string folder)
        {
            Folder = folder;
            Files = new List<string>();
        }

        /// <inheritdoc />
        public string Folder { get; private set; }

        /// <inheritdoc />
        public List<string> Files { get; private set; }
    }
}

namespace torneTec.Veos.Common.Libraries.CodeGenerationBase.MetaData
{
    /// <summary>
    /// Registers a class as the code generator for a module definition.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class CodeGenerationProviderAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new registration.
        /// </summary>
        /// <param name="definition">the module definition interface</param>
        /// <param name="name">the generator's name</param>
        public CodeGenerationProviderAttribute(Type definition, string name)
        {
            Definition = definition;
            Name = name;
        }

        /// <summary>Gets the module definition interface.</summary>
        public Type Definition { get; private set; }

        /// <summary>Gets the generator's name.</summary>
        public string Name { get; private set; }
    }
}

namespace torneTec.Veos.Common.Libraries.CodeGenerationBase.CodeGeneration
{
    /// <summary>
    /// A generated C module, saved as a header and a source file.
    /// </summary>
    public abstract class GeneratedCodeModule
    {
        private readonly string fileName;

        /// <summary>
        /// Initializes a new module.
        /// </summary>
        /// <param name="fileName">the file name without extension</param>
        /// <param name="generator">the generator that owns the module</param>
        protected GeneratedCodeModule(string fileName, ICodeGenerator generator)
        {
            this.fileName = fileName;
            GeneratedCodeFile = new CCodeModule(fileName);
        }

        /// <summary>
        /// Gets the C code of the module.
        /// </summary>
        protected CCodeModule GeneratedCodeFile { get; private set; }

        /// <summary>
        /// Fills the module before it is saved.
        /// </summary>
        protected abstract void OnFileSaving();

        internal void Save(ICodeFileCollection codeFiles)
        {
            OnFileSaving();
            foreach (var file in new[] { Tuple.Create(".h", GeneratedCodeFile.HeaderFile), Tuple.Create(".c", GeneratedCodeFile.SourceFile) })
            {
                var path = Path.Combine(codeFiles.Folder, fileName + file.Item1);
                File.WriteAllText(path, file.Item2.ToString());
                codeFiles.Files.Add(path);
            }
        }
    }
}

namespace torneTec.Veos.Common.Libraries.CodeGenerationBase
{
    /// <summary>
    /// The base of a code generator: the builder's calls run the generator's overrides.
    /// </summary>
    /// <typeparam name="T">the type of the module view</typeparam>
    public abstract class CodeGeneratorBase<T> : ICodeGenerator
    {
        private ICodeFileCollection codeFiles;

        /// <inheritdoc />
        public EcuConfiguration Configuration { get; set; }

        /// <inheritdoc />
        public object CreateModuleView()
        {
            return CreateModuleViewInternal();
        }

        /// <inheritdoc />
        public void GetAccessibleVariables(IVariableDescriptorGroup variables)
        {
            GetAccessibleVariablesInternal(variables);
        }

        /// <inheritdoc />
        public bool Validate()
        {
            return ValidateInternal();
        }

        /// <inheritdoc />
        public bool StartCodeGeneration(ICodeFileCollection codeFiles)
        {
            this.codeFiles = codeFiles;
            return StartCodeGenerationInternal(codeFiles);
        }

        /// <summary>Builds the module view.</summary>
        protected abstract T CreateModuleViewInternal();

        /// <summary>Describes the accessible variables.</summary>
        protected abstract void GetAccessibleVariablesInternal(IVariableDescriptorGroup variables);

        /// <summary>Validates the module view.</summary>
        protected abstract bool ValidateInternal();

        /// <summary>Generates the code files.</summary>
        protected abstract bool StartCodeGenerationInternal(ICodeFileCollection codeFiles);

        /// <summary>
        /// Saves a generated module into the collection of the current code generation.
        /// </summary>
        protected void Save(GeneratedCodeModule module)
        {
            module.Save(codeFiles);
        }
    }
}
