// The web references that Properties/Settings.Designer.cs serves, as WCF clients (the successor of
// web references on .NET): only the WaterOneFlow 1.0 call that the components use.
using System.ServiceModel;
using WaterOneFlow.Properties;

namespace WaterOneFlow
{
    /// <summary>
    /// XmlSerializerFormat makes WCF build and read the SOAP messages with XmlSerializer rather
    /// than DataContractSerializer. The contract Namespace and the operation Action must match what
    /// the service expects, since they set the body element names and the SOAPAction header.
    /// </summary>
    [ServiceContract(Namespace = "http://www.cuahsi.org/his/1.0/ws/")]
    [XmlSerializerFormat]
    public interface WaterOneFlowSoap
    {
        [OperationContract(Action = "http://www.cuahsi.org/his/1.0/ws/GetValues")]
        string GetValues(string location, string variable, string startDate, string endDate, string authToken);
    }
}

namespace WaterOneFlow.edu.sdsc.water
{
    /// <summary>
    /// Both clients share the one contract and differ only in the settings key that supplies their
    /// endpoint address.
    /// </summary>
    public class NWISDailyValues : ClientBase<WaterOneFlowSoap>
    {
        /// <summary>
        /// The endpoint URL is read from settings each time a client is constructed;
        /// BasicHttpBinding sends SOAP 1.1 over plain HTTP.
        /// </summary>
        public NWISDailyValues() : base(new BasicHttpBinding(), new EndpointAddress(Settings.Default.WaterOneFlow_edu_sdsc_water_NWISDailyValues))
        {
        }

        public string GetValues(string location, string variable, string startDate, string endDate, string authToken)
        {
            // Channel is the proxy that ClientBase builds for the contract. The call blocks until
            // the reply arrives, and it returns the timeSeriesResponse XML as a string.
            return Channel.GetValues(location, variable, startDate, endDate, authToken);
        }
    }
}

namespace WaterOneFlow.example.neuseod
{
    /// <summary>
    /// global:: is needed because inside this class the name WaterOneFlow would resolve to the
    /// class itself, not to the outer namespace that holds the contract.
    /// </summary>
    public class WaterOneFlow : ClientBase<global::WaterOneFlow.WaterOneFlowSoap>
    {
        public WaterOneFlow() : base(new BasicHttpBinding(), new EndpointAddress(Settings.Default.WaterOneFlow_example_neuseod_WaterOneFlow))
        {
        }

        public string GetValues(string location, string variable, string startDate, string endDate, string authToken)
        {
            return Channel.GetValues(location, variable, startDate, endDate, authToken);
        }
    }
}
