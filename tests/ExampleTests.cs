/*
 * Runs the example program's entry point on two temporary PduR configurations and checks its exit
 * code and what it leaves on disk. One configuration enables both COM and CANIF support, and the
 * other enables only COM.
 */
using System.IO;
using Xunit;

namespace torneTec.Veos.Common.Plugins.PduRCodeGenerator.Tests
{
    public class ExampleTests
    {
        [Fact]
        public void GeneratesOnlyWhenTheConfigurationValidates()
        {
            var valid = PduRCodeGeneratorTests.ConfigurationFile("<PduRComSupport>true</PduRComSupport><PduRCanIfSupport>true</PduRCanIfSupport>",
                PduRCodeGeneratorTests.RoutingPath("EngineSpeed", 0, "COM", "CANIF:CanIf_EngineSpeed"));
            // This is the same routing path as the valid file, but CANIF support is left out, so
            // its destination names a layer that is not enabled.
            var invalid = PduRCodeGeneratorTests.ConfigurationFile("<PduRComSupport>true</PduRComSupport>",
                PduRCodeGeneratorTests.RoutingPath("EngineSpeed", 0, "COM", "CANIF:CanIf_EngineSpeed"));
            var output = Directory.CreateTempSubdirectory().FullName;
            // The rejected run targets a subdirectory that does not exist yet, so the last check
            // can tell whether anything was created for it.
            var rejected = Path.Combine(output, "rejected");

            Assert.Equal(0, Example.Program.Main(new[] { valid, output }));
            Assert.Contains("#define PduR_EngineSpeed ((PduIdType)0)", File.ReadAllText(Path.Combine(output, "PduR_Cfg.h")));
            Assert.Contains("pdur_config", File.ReadAllText(Path.Combine(output, "PduR_Cfg.c")));
            // An exit code of 1 with no directory left behind means the program stopped before
            // writing any output.
            Assert.Equal(1, Example.Program.Main(new[] { invalid, rejected }));
            Assert.False(Directory.Exists(rejected));
        }
    }
}
