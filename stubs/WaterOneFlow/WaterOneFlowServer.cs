// Stands in for the WaterOneFlow 1.0 web services (NWIS Daily Values, NeuseOD), which can't be reached here.
// It answers the SOAP GetValues call, on any path, with a WaterML 1.0 timeSeriesResponse of the rows of
// values.csv (location, variable, date, value) that match the asked location and variable and fall
// between the asked dates. Run it on loopback: dotnet run -- --urls http://127.0.0.1:5191
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;

public class WaterOneFlowServer
{
    public static void Main(string[] args)
    {
        Start(args).WaitForShutdown();
    }

    public static WebApplication Start(string[] args)
    {
        XNamespace soap = "http://schemas.xmlsoap.org/soap/envelope/";
        XNamespace ws = "http://www.cuahsi.org/his/1.0/ws/";
        XNamespace waterML = "http://www.cuahsi.org/waterML/1.0/";
        string[][] rows = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "values.csv")).Skip(1).Select(line => line.Split(',')).ToArray();

        WebApplication app = WebApplication.Create(args);
        app.MapPost("/{**path}", async (HttpContext context) =>
        {
            XDocument request = await XDocument.LoadAsync(context.Request.Body, LoadOptions.None, context.RequestAborted);
            Func<string, string> argument = name => request.Descendants().First(e => e.Name.LocalName == name).Value;
            string location = argument("location"), variable = argument("variable"), startDate = argument("startDate"), endDate = argument("endDate");
            XElement values = new XElement(waterML + "values", rows
                .Where(row => row[0] == location && row[1] == variable
                              && string.CompareOrdinal(row[2], startDate) >= 0 && string.CompareOrdinal(row[2], endDate) <= 0)
                .Select(row => new XElement(waterML + "value", new XAttribute("dateTime", row[2] + "T00:00:00"), row[3])));
            XElement timeSeriesResponse = new XElement(waterML + "timeSeriesResponse", new XElement(waterML + "timeSeries", values));

            context.Response.ContentType = "text/xml; charset=utf-8";
            await context.Response.WriteAsync(new XElement(soap + "Envelope", new XElement(soap + "Body",
                new XElement(ws + "GetValuesResponse", new XElement(ws + "GetValuesResult", timeSeriesResponse.ToString())))).ToString());
        });
        app.Start();
        return app;
    }
}
