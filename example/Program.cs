/*
 * Does the VEOS builder's part for the PduR code generator plug-in: finds the generator
 * registered in the plug-in's assembly, hands it an ECU configuration file and calls it as the builder does.
 */

using System;
using System.IO;
using System.Linq;
using System.Reflection;

using torneTec.CmnEcuConfigBaseServices;
using torneTec.Veos.Common.Libraries.BuilderTypes.CodeGeneration;
using torneTec.Veos.Common.Libraries.BuilderTypes.IO;
using torneTec.Veos.Common.Libraries.BuilderTypes.VariableDescription;
using torneTec.Veos.Common.Libraries.CodeGenerationBase.MetaData;

namespace Example
{
    /// <summary>
    /// The builder's part: load the plug-in, show its variables, validate and generate.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Runs the plug-in on an ECU configuration file; exits non-zero when validation fails.
        /// </summary>
        /// <param name="args">the ECU configuration XML file and the output folder</param>
        public static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: example <ecu-configuration.xml> <output-folder>");
                return 2;
            }

            var generatorType = Assembly.Load("PduRCodeGenerator").GetTypes()
                .Single(type => type.GetCustomAttribute<CodeGenerationProviderAttribute>() != null);
            var registration = generatorType.GetCustomAttribute<CodeGenerationProviderAttribute>();
            Console.WriteLine("Code generator {0} for {1}", registration.Name, registration.Definition.Name);
            var generator = (ICodeGenerator)Activator.CreateInstance(generatorType);
            generator.Configuration = new EcuConfiguration(args[0]);

            generator.CreateModuleView();

            var variables = new VariableDescriptorGroup();
            generator.GetAccessibleVariables(variables);
            Console.WriteLine("Variables of {0}:", variables.ReadableName);
            foreach (var variable in variables.Variables)
            {
                Console.WriteLine("  {0}: {1} {2}, {3}", variable.Name, variable.Type, variable.Symbol, variable.WriteAccess);
                if (variable.Scaling != null)
                {
                    Console.WriteLine("    {0}, default {1}", string.Join(", ", variable.Scaling.Symbols.Select(symbol => symbol.Key + " = " + symbol.Value)),
                        variable.Scaling.DefaultValueName);
                }
            }

            if (!generator.Validate())
            {
                Console.Error.WriteLine("Validation failed: no code generated.");
                return 1;
            }

            Directory.CreateDirectory(args[1]);
            var codeFiles = new CodeFileCollection(args[1]);
            generator.StartCodeGeneration(codeFiles);
            codeFiles.Files.ForEach(file => Console.WriteLine("Wrote {0}", file));
            return 0;
        }
    }
}
