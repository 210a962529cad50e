/*
 * Publishes NWISDV daily-value series as an OpenMI linkable component that has outputs but no
 * inputs. Initialize reads a local Access catalog three times: once to build one quantity per
 * distinct variable and unit row, once to build one output exchange item per site that reports
 * each quantity, and once to set the time window from the earliest begin and latest end dates.
 * GetValues resolves a link registered through AddLink and calls the web service once for that
 * link's site and variable over the whole window. It caches the parsed WaterML series, so later
 * calls only look up the requested time. Initialize must run first, since the counts, exchange
 * items and time members read the fields it fills.
 */
using System;
using System.Collections;
using System.Data.OleDb;
using org.OpenMI.Standard;
using org.OpenMI.Backbone;
using WaterOneFlow.Properties;

namespace WaterOneFlow
{
    public class NWISDV : ILinkableComponent, IPublisher
    {
        /// <summary>
        /// Passed to Convert.ToDateTime when reading the catalog's date columns, so parsing follows
        /// the current culture of the machine running the component.
        /// </summary>
        private IFormatProvider _culture = System.Globalization.CultureInfo.CurrentCulture.NumberFormat;
        /// <summary>
        /// Output items in build order: all sites of the first quantity, then all sites of the
        /// next. GetOutputExchangeItem indexes this list directly, so an index outside 0 to
        /// OutputExchangeItemCount-1 throws.
        /// </summary>
        private System.Collections.ArrayList _outputs;
        /// <summary>
        /// Each Quantity's Description holds the catalog's VariableCode, which the site query and
        /// GetValues both use as the variable's code.
        /// </summary>
        private System.Collections.ArrayList _quantities;
        /// <summary>
        /// Modified Julian day numbers set by the last pass of Initialize; they stay 0 if that pass
        /// returns no row.
        /// </summary>
        private double _simulationStartTime;
        private double _simulationEndTime;

        /// <summary>
        /// Keyed by link ID; Hashtable.Add throws if AddLink is called twice with the same ID.
        /// </summary>
        private IDictionary _links = new Hashtable();
        /// <summary>
        /// Parsed series per link ID, filled on the first GetValues call for that link and kept for
        /// the component's lifetime.
        /// </summary>
        private IDictionary _timeseries = new Hashtable();
        
        public void AddLink(ILink link)
        {
            _links.Add(link.ID, link);
        }

        public string ComponentDescription
        {
            get
            {
                return "Wraps the NWIS Daily Values service from WaterOneFlow";
            }
        }

        public string ComponentID
        {
            get
            {
                return "DailyStreamflow";
            }
        }

        public void Dispose()
        {
            
        }

        public org.OpenMI.Standard.ITimeStamp EarliestInputTime
        {
            get
            {
                return new TimeStamp(_simulationStartTime);
            }
        }

        public void Finish()
        {
           
        }

        public org.OpenMI.Standard.IInputExchangeItem GetInputExchangeItem(int inputExchangeItemIndex)
        {
            // InputExchangeItemCount is 0, so every index gives null.
            return null;
        }

        public org.OpenMI.Standard.IOutputExchangeItem GetOutputExchangeItem(int outputExchangeItemIndex)
        {
            return (OutputExchangeItem)_outputs[outputExchangeItemIndex];
        }

        public void Initialize(org.OpenMI.Standard.IArgument[] properties)
        {
            // A relative path, so the Jet provider resolves it against the process's current
            // directory.
            string fileLocation = "Catalog.mdb";
            OleDbConnection oleDbConnection = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + fileLocation);
            oleDbConnection.Open();
            // DISTINCT covers all five columns, so one variable listed with two different unit
            // rows yields two quantities.
            OleDbCommand command = new OleDbCommand("SELECT DISTINCT [VariableName] , [VariableCode], 	[UnitsName], [UnitsAbbreviation], [UnitConversionToSI] FROM [SeriesCatalog] WHERE [NetworkCode] = 'NWISDV'", oleDbConnection);
            command.CommandType = System.Data.CommandType.Text;
            OleDbDataReader dr = command.ExecuteReader();

            _quantities = new ArrayList();
            // Reading in the data from the Access Database
            while (dr.Read())
            {
                // Setting Quantities
                Dimension dimFlow = new Dimension();
                // Every quantity gets the dimension length cubed per time, whatever its variable.
                dimFlow.SetPower(DimensionBase.Length, 3);
                dimFlow.SetPower(DimensionBase.Time, -1);
                // The casts need text columns for the unit names and a double column for the
                // conversion factor; a null or any other type throws InvalidCastException. The
                // offset to SI is 0.
                Unit unitFlow = new Unit((string) dr["UnitsAbbreviation"], (double) dr["UnitConversionToSI"], 0, (string) dr["UnitsName"]);
                // The VariableCode goes into the description slot and the VariableName into the ID
                // slot.
                Quantity qFlow = new Quantity(unitFlow, Convert.ToString(dr["VariableCode"]), Convert.ToString(dr["VariableName"]), org.OpenMI.Standard.ValueType.Scalar, dimFlow);
                _quantities.Add(qFlow);
            }
            oleDbConnection.Close();

            _outputs = new System.Collections.ArrayList();
            oleDbConnection.Open();
            // Creating Output Exchange Items
            for (int counter = 0; counter < _quantities.Count; counter++)
            {
                // Runs once per quantity. For example, 2 quantities reported at 3 and 5 sites give
                // 8 output items.
                command = new OleDbCommand("SELECT DISTINCT SiteName, SiteCode, X, Y FROM SeriesCatalog WHERE NetworkCode = 'NWISDV' AND VariableCode = @VariableCode", oleDbConnection);
                command.Parameters.AddWithValue("@VariableCode", ((Quantity)_quantities[counter]).Description);
                dr = command.ExecuteReader();

                while (dr.Read()) // creating 1 exchange item per site
                {
                    // Setting Element Set
                    ElementSet es = new ElementSet("NWIS", Convert.ToString(dr["SiteName"]), ElementType.XYPoint,
                                                   new SpatialReference("ref"));
                    // The site code becomes the only element's ID; GetValues reads it back as
                    // element 0.
                    Element ele = new Element(Convert.ToString(dr["SiteCode"]));
                    // Each site is a single point with catalog X and Y and z fixed at 0.
                    ele.AddVertex(new Vertex(Convert.ToDouble(dr["X"]), Convert.ToDouble(dr["Y"]), 0));
                    es.AddElement(ele);
                    OutputExchangeItem outputExchangeItem = new OutputExchangeItem();
                    outputExchangeItem.Quantity = (org.OpenMI.Standard.IQuantity) _quantities[counter];
                    outputExchangeItem.ElementSet = es;
                    _outputs.Add(outputExchangeItem);
                }
            }
            oleDbConnection.Close();

            oleDbConnection.Open();
            // Grouping by NetworkCode with this HAVING filter gives at most one row, which spans
            // every NWISDV series.
            command = new OleDbCommand("SELECT Min(BeginDateTime) as MinBeginDateTime, Max(EndDateTime) as MaxEndDateTime FROM SeriesCatalog GROUP BY NetworkCode HAVING NetworkCode = 'NWISDV' ", oleDbConnection);
            dr = command.ExecuteReader();
            while (dr.Read())
            {
                
                DateTime minBeginDate = Convert.ToDateTime(dr["MinBeginDateTime"], _culture);
                DateTime maxEndDate = Convert.ToDateTime(dr["MaxEndDateTime"], _culture);
                // Converted to Modified Julian days, the time scale that TimeStamp and
                // WaterML.FormatDate take here.
                _simulationStartTime = org.OpenMI.DevelopmentSupport.CalendarConverter.Gregorian2ModifiedJulian(minBeginDate);
                _simulationEndTime = org.OpenMI.DevelopmentSupport.CalendarConverter.Gregorian2ModifiedJulian(maxEndDate);
            }
            oleDbConnection.Close();
        }

        public IValueSet GetValues(ITime time, string linkID)
        {
            // The service is called only on the first request for a link. Later calls reuse the
            // cached series, whatever time they ask for.
            if (!_timeseries.Contains(linkID))
            {
                // The site is the element's ID (SiteCode), the variable the quantity's description (VariableCode)
                ILink link = (ILink)_links[linkID];
                edu.sdsc.water.NWISDailyValues service = new edu.sdsc.water.NWISDailyValues();
                // Both codes get the network prefix, so site code S1 becomes "NWISDV:S1". The
                // request always covers the full catalog window rather than the requested time.
                string response = service.GetValues("NWISDV:" + link.SourceElementSet.GetElementID(0), "NWISDV:" + link.SourceQuantity.Description,
                                                    WaterML.FormatDate(_simulationStartTime), WaterML.FormatDate(_simulationEndTime), "");
                service.Close();
                _timeseries.Add(linkID, WaterML.ReadValues(response));
            }
            // The cached object is read back as a dictionary, which WaterML.GetValue searches for
            // the value at the requested time.
            return WaterML.GetValue((IDictionary)_timeseries[linkID], time);
        }

        public int InputExchangeItemCount
        {
            get { return 0; }
        }

        public string ModelDescription
        {
            get { return "Gets DailyStreamflow Data from NWIS web service"; }
        }

        public string ModelID
        {
            get { return "DailyStreamflow Data"; }
        }

        public int OutputExchangeItemCount
        {
            // Throws if called before Initialize, because _outputs is still null.
            get { return _outputs.Count; }
        }

        public void RemoveLink(string linkID)
        {
            // Only the link is dropped; any series cached under its ID stays in _timeseries.
            _links.Remove(linkID);
        }

        public org.OpenMI.Standard.ITimeSpan TimeHorizon
        {
            get
            {
                return new org.OpenMI.Backbone.TimeSpan(new TimeStamp(_simulationStartTime), new TimeStamp(_simulationEndTime));
            }
        }

        public string Validate()
        {
            return null;
        }

        public org.OpenMI.Standard.EventType GetPublishedEventType(int providedEventTypeIndex)
        {
            return org.OpenMI.Standard.EventType.Other;
        }

        public int GetPublishedEventTypeCount()
        {
            // No event types are published, so the Other value from GetPublishedEventType is never
            // reached by a loop over this count.
            return 0;
        }

        /// <summary>
        /// Events, subscriptions and unsubscriptions are all accepted and ignored.
        /// </summary>
        public void SendEvent(org.OpenMI.Standard.IEvent Event)
        {
            
        }

        public void Subscribe(org.OpenMI.Standard.IListener listener, org.OpenMI.Standard.EventType eventType)
        {
            
        }

        public void UnSubscribe(org.OpenMI.Standard.IListener listener, org.OpenMI.Standard.EventType eventType)
        {
            
        }
    }
}
