using System.IO;
using System.Linq;
using Xunit;

public class CompositionTests : IClassFixture<WaterOneFlowServerFixture>
{
    [Fact]
    public void TheStorageAfterTheLastStepIsInflowLessOutflowOverTheSteps()
    {
        // The model appends to this file, so deleting it first lets the final existence check show
        // that this run wrote it.
        File.Delete("results_storage.txt");

        double storage = Composition.Run(TextWriter.Null);

        // The series that the composition links: the first site of each network, in cfs, one value a day
        string[][] rows = File.ReadAllLines("values.csv").Select(line => line.Split(',')).ToArray();
        double inflow = rows.Where(row => row[0] == "NWISDV:02087500").Sum(row => double.Parse(row[3]));
        double outflow = rows.Where(row => row[0] == "NeuseOD:NR01").Sum(row => double.Parse(row[3]));
        // Cfs times 0.0283168 gives cubic metres per second, and times 86400 seconds gives cubic
        // metres per daily step.
        Assert.Equal((inflow - outflow) * 0.0283168 * 86400, storage, 1e-3);
        Assert.True(File.Exists("results_storage.txt"));
    }
}
