using System;
using System.IO;
using edu.Elrezo.ModelComponents.SimpleModel.Wrapper;
using org.OpenMI.Standard;
using org.OpenMI.Backbone;
using org.OpenMI.DevelopmentSupport;
using WaterOneFlow;

/// <summary>
/// Does an OpenMI host's part for the composition: NWISDV discharge flows into watershed 1 of the
/// water balance model, NeuseOD discharge flows out of it, and the host pulls the model's storage.
/// </summary>
public class Composition
{
    public static void Main(string[] args)
    {
        // The components read their data files from the working directory
        Directory.SetCurrentDirectory(AppContext.BaseDirectory);
        Run(Console.Out);
    }

    /// <summary>
    /// Runs the composition over the model's time horizon, printing the storage of watershed 1 after each
    /// daily time step, and returns the storage after the last one.
    /// </summary>
    public static double Run(TextWriter output)
    {
        SimpleModelOpenMIComponent model = new SimpleModelOpenMIComponent();
        NWISDV nwisdv = new NWISDV();
        NeuseOD neuseod = new NeuseOD();
        model.Initialize(new IArgument[0]);
        nwisdv.Initialize(new IArgument[0]);
        neuseod.Initialize(new IArgument[0]);

        Link inflow = new Link("inflow", nwisdv, nwisdv.GetOutputExchangeItem(0), model, model.GetInputExchangeItem(0));
        Link outflow = new Link("outflow", neuseod, neuseod.GetOutputExchangeItem(0), model, model.GetInputExchangeItem(1));
        Link storage = new Link("storage", model, model.GetOutputExchangeItem(0), null, null);
        nwisdv.AddLink(inflow);
        model.AddLink(inflow);
        neuseod.AddLink(outflow);
        model.AddLink(outflow);
        model.AddLink(storage);

        double value = 0;
        ITimeSpan horizon = model.TimeHorizon;
        for (double time = horizon.Start.ModifiedJulianDay + 1; time <= horizon.End.ModifiedJulianDay; time++)
        {
            value = ((IScalarSet)model.GetValues(new TimeStamp(time), storage.ID)).GetScalar(0);
            output.WriteLine(CalendarConverter.ModifiedJulian2Gregorian(time).ToString("yyyy-MM-dd") + "  storage " + value.ToString("F0") + " m3");
        }

        model.Finish();
        nwisdv.Finish();
        neuseod.Finish();
        model.Dispose();
        nwisdv.Dispose();
        neuseod.Dispose();
        return value;
    }
}
