/*
 * Tests the simple model through its OpenMI component and directly through its engine wrapper. The
 * component test checks the exchange items and the time horizon read from the data files. The
 * engine tests drive SetValues, PerformTimeStep and GetValues by hand to check that storage
 * accumulates flows over each step, and that using a quantity in the wrong direction throws.
 */
using System;
using System.Collections;
using edu.Elrezo.ModelComponents.SimpleModel.Wrapper;
using org.OpenMI.Backbone;
using org.OpenMI.Standard;
using Xunit;

// The model appends to its results files in the working directory: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SimpleModelTests
{
    [Fact]
    public void InitializedFromTheDataFilesItOffersFlowsInAndStorageOutPerWatershed()
    {
        SimpleModelOpenMIComponent model = new SimpleModelOpenMIComponent();
        model.Initialize(new IArgument[0]);

        // Inputs 0 and 1 are InFlow and OutFlow, the items that Composition links for watershed 1,
        // while input 3 belongs to watersheds:2. Output 1 is Storage on watersheds:2.
        Assert.Equal(4, model.InputExchangeItemCount);
        Assert.Equal(2, model.OutputExchangeItemCount);
        Assert.Equal("InFlow", model.GetInputExchangeItem(0).Quantity.ID);
        Assert.Equal("OutFlow", model.GetInputExchangeItem(1).Quantity.ID);
        Assert.Equal("watersheds:2", model.GetInputExchangeItem(3).ElementSet.ID);
        Assert.Equal("Storage", model.GetOutputExchangeItem(1).Quantity.ID);
        Assert.Equal("watersheds:2", model.GetOutputExchangeItem(1).ElementSet.ID);
        // 2001-02-27 00:00:00 and 30 daily steps
        Assert.Equal(51967, model.TimeHorizon.Start.ModifiedJulianDay);
        // End is Start plus 30 days. Composition asks for times Start+1 through End, one per daily
        // step.
        Assert.Equal(51997, model.TimeHorizon.End.ModifiedJulianDay);
    }

    [Fact]
    public void InFlowAddsAndOutFlowSubtractsOverTheStepLengthAndMissingValuesCountAsZero()
    {
        // The engine is exercised without the OpenMI component, and an empty Hashtable is enough
        // for Initialize.
        SimpleModelEngineWrapper engine = new SimpleModelEngineWrapper();
        engine.Initialize(new Hashtable());
        engine.SetValues("InFlow", "watersheds:1", new ScalarSet(new double[] { 2.0 }));
        engine.PerformTimeStep();
        engine.SetValues("InFlow", "watersheds:1", new ScalarSet(new double[] { 3.0 }));
        engine.SetValues("OutFlow", "watersheds:1", new ScalarSet(new double[] { 0.5 }));
        // Step 1 adds 2.0 × 86400, and step 2 adds (3.0 − 0.5) × 86400. Storage is therefore 4.5 ×
        // 86400 = 388800.
        engine.PerformTimeStep();
        engine.SetValues("InFlow", "watersheds:1", new ScalarSet(new double[] { -999 }));
        engine.SetValues("OutFlow", "watersheds:1", new ScalarSet(new double[] { -999 }));

        Assert.Equal((2.0 + 3.0 - 0.5) * 86400, ((IScalarSet)engine.GetValues("Storage", "watersheds:1")).GetScalar(0));
        // Two daily steps from 51967 reach 51969.
        Assert.Equal(51969, ((ITimeStamp)engine.GetCurrentTime()).ModifiedJulianDay);
    }

    [Fact]
    public void AnUnknownQuantityThrows()
    {
        SimpleModelEngineWrapper engine = new SimpleModelEngineWrapper();
        engine.Initialize(new Hashtable());

        // Storage is only an output and InFlow only an input, so each used the other way throws.
        // Assert.Throws requires exactly the base Exception type, not a subclass.
        Assert.Throws<Exception>(() => engine.SetValues("Storage", "watersheds:1", new ScalarSet(new double[] { 1.0 })));
        Assert.Throws<Exception>(() => engine.GetValues("InFlow", "watersheds:1"));
    }
}
