/*
 * Tests the NWISDV and NeuseOD data components against the WaterOneFlow server, which the fixture
 * starts on loopback once per test class. Each test gets an initialized component from Create. It
 * then checks either the output exchange items and time horizon the component builds from its
 * catalog, or the scalar that GetValues returns for a linked output on a given day, including -999
 * where the series has no value.
 */
using System;
using Microsoft.AspNetCore.Builder;
using org.OpenMI.Backbone;
using org.OpenMI.Standard;
using WaterOneFlow;
using Xunit;

/// <summary>
/// Runs the WaterOneFlow stand-in on the loopback address that App.config points the components at.
/// </summary>
public class WaterOneFlowServerFixture : IDisposable
{
    /// <summary>
    /// The field initializer starts the server when xUnit creates the fixture. The port must match
    /// the address the components' settings point at, or every GetValues call fails to connect.
    /// </summary>
    private WebApplication _server = WaterOneFlowServer.Start(new string[] { "--urls", "http://127.0.0.1:5191" });

    public void Dispose()
    {
        // Waiting on StopAsync holds the test run until shutdown completes, so the port is free
        // before another fixture binds it.
        _server.StopAsync().Wait();
    }
}

public class DataComponentTests : IClassFixture<WaterOneFlowServerFixture>
{
    private static ILinkableComponent Create(string network)
    {
        // Any network name other than NWISDV gives a NeuseOD component.
        ILinkableComponent component = network == "NWISDV" ? new NWISDV() : (ILinkableComponent)new NeuseOD();
        component.Initialize(new IArgument[0]);
        return component;
    }

    [Theory]
    [InlineData("NWISDV", "02087500", "02089000")]
    [InlineData("NeuseOD", "NR01", "NR02")]
    public void InitializedFromTheCatalogItOffersOneOutputPerSiteAndQuantityOfItsNetwork(string network, string firstSite, string secondSite)
    {
        ILinkableComponent component = Create(network);

        // The first site has a second series, Gage height, in the catalog
        Assert.Equal(3, component.OutputExchangeItemCount);
        Assert.Equal(firstSite, component.GetOutputExchangeItem(0).ElementSet.GetElementID(0));
        Assert.Equal(secondSite, component.GetOutputExchangeItem(1).ElementSet.GetElementID(0));
        Assert.Equal("Discharge", component.GetOutputExchangeItem(1).Quantity.ID);
        Assert.Equal(0.0283168, component.GetOutputExchangeItem(1).Quantity.Unit.ConversionFactorToSI);
        Assert.Equal(firstSite, component.GetOutputExchangeItem(2).ElementSet.GetElementID(0));
        Assert.Equal("Gage height", component.GetOutputExchangeItem(2).Quantity.ID);
        // 2001-02-27 to 2001-03-28
        Assert.Equal(51967, component.TimeHorizon.Start.ModifiedJulianDay);
        Assert.Equal(51996, component.TimeHorizon.End.ModifiedJulianDay);
    }

    [Theory]
    [InlineData("NWISDV", 2305)]
    [InlineData("NeuseOD", 1153)]
    public void GetValuesGivesTheServersValueForTheSiteAndDayOrMissing(string network, double valueOn20010301)
    {
        ILinkableComponent component = Create(network);
        // The link has no target component; its ID is what GetValues uses to select the source
        // output, here item 1, the second site's Discharge series.
        component.AddLink(new Link("discharge", component, component.GetOutputExchangeItem(1), null, null));

        // 51969 is 2001-03-01: the horizon starts at 51967, 2001-02-27, and two days on gives
        // March 1 in 2001, which is not a leap year.
        Assert.Equal(valueOn20010301, ((IScalarSet)component.GetValues(new TimeStamp(51969), "discharge")).GetScalar(0));
        // The second site's series ends on 2001-03-08
        Assert.Equal(-999, ((IScalarSet)component.GetValues(new TimeStamp(51980), "discharge")).GetScalar(0));
    }
}
