using System;
using System.Collections;
using org.OpenMI.Standard;
using org.OpenMI.Utilities.Wrapper;
using org.OpenMI.Backbone;

namespace edu.Elrezo.ModelComponents.SimpleModel.Wrapper {
	/// <summary>
	/// Summary description for SimpleModelEngineWrapper.
	/// </summary>
	public class SimpleModelEngineWrapper : IEngine,IRunEngine {
        
        private SimpleModelEngine _simpleModelEngine;
        private double _simulationStartTime; // Simulation start time in modified Julian.
        private ArrayList _inputExchangeItems, _outputExchangeItems;
		private string dir = @"";


		/// <summary>
		/// Instantiates the engine wrapper object. The actual engine object (SimpleModelEngine) is created in Initialize.
		/// </summary>
		public SimpleModelEngineWrapper() {
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="QuantityID"></param>
		/// <param name="ElementSetID"></param>
		/// <param name="values"></param>
		public void SetValues(string QuantityID, string ElementSetID, IValueSet values) {
            
            // ElementSetID has the form "watersheds:N" built in Initialize. For example,
            // "watersheds:3" gives watershed 3, counted from 1.
            int wsIndex = Convert.ToInt32(ElementSetID.Split(':')[1]);
            // Only the first scalar is used, so each call carries one value.
            double value = ((IScalarSet)values).GetScalar(0);
                
            IQuantity q = new Quantity(QuantityID);
            IUnit quantityUnit = q.Unit;
            
            if(QuantityID == "InFlow") {
                // A missing value becomes zero, so it adds no water rather than 999 units.
                if (value != GetMissingValueDefinition()) {
                    value = value * quantityUnit.ConversionFactorToSI;
                } else {
                    value = 0.0;
                }
                                                
                // Perform the actual addition of inflow.
                TimeStamp timestamp = (TimeStamp) GetCurrentTime();                
                DateTime dt = org.OpenMI.DevelopmentSupport.CalendarConverter.ModifiedJulian2Gregorian(timestamp.ModifiedJulianDay);
                // Inflow and outflow both go through AddInflow, and only the sign tells them
                // apart.
                _simpleModelEngine.AddInflow(wsIndex, value);                

                // Appends one "date, value" line per call, so the file keeps growing across runs.
                System.IO.StreamWriter sw = new System.IO.StreamWriter(dir+"results_inflow.txt", true);
                sw.WriteLine(dt.ToShortDateString() + ", " + value);
                sw.Close();
			}else if(QuantityID == "OutFlow") {
                if (value != GetMissingValueDefinition()) {
                    // Negated so that AddInflow removes water. For example, an outflow of 2.5 with
                    // factor 1 becomes AddInflow(wsIndex, -2.5).
                    value = -value * quantityUnit.ConversionFactorToSI;
                }else{
                    value = 0.0;
                }

                // Perform the actual addition of inflow.                
                TimeStamp timestamp = (TimeStamp) GetCurrentTime();                
                DateTime dt = org.OpenMI.DevelopmentSupport.CalendarConverter.ModifiedJulian2Gregorian(timestamp.ModifiedJulianDay);
                _simpleModelEngine.AddInflow(wsIndex, value);                

                System.IO.StreamWriter sw = new System.IO.StreamWriter(dir+"results_outflow.txt", true);
                sw.WriteLine(dt.ToShortDateString() + ", " + value);
                sw.Close();
            }else{
                // Only the IDs "InFlow" and "OutFlow", given to the input quantities in
                // Initialize, are accepted.
                throw new Exception("Illegal quantityID ("+QuantityID+") used as argument in SetValues method");
            }
		}

		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		public double GetMissingValueDefinition() {
            // This is also what WaterML.GetValue returns for a day without data.
            return -999.0;
		}
        
		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		public ITimeSpan GetTimeHorizon() {            
            // Get the length of time step in seconds from the underlying model:
			double timeStepLength = _simpleModelEngine.GetTimeStepLength();
            // Get the total number of time steps in the simulation:
            int numberOfTimeSteps = _simpleModelEngine.GetNumberOfTimeSteps();
            // Calculate the simulation end time in modified Julian days.
            double simulationEndTime = _simulationStartTime + numberOfTimeSteps*timeStepLength/86400;

			// Step length is in seconds and the horizon in days. For example, 24 steps of 3600 s
			// end one day after the start.
			return new org.OpenMI.Backbone.TimeSpan(new  TimeStamp(_simulationStartTime), new TimeStamp(simulationEndTime));            
		}

		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		public ITime GetCurrentTime() {
            // Get the current model time in seconds
            double currentTime = _simulationStartTime + _simpleModelEngine.GetCurrentTime()/86400;
			// Engine time is seconds from the start; dividing by 86400 gives the days to add to
			// the start.
			return new TimeStamp(currentTime);
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="QuantityID"></param>
		/// <param name="ElementSetID"></param>
		/// <returns></returns>
		public IValueSet GetValues(string QuantityID, string ElementSetID) {
            double [] values = new double[1];
            char [] d = {':'};

            // Storage is the only output quantity; any other ID throws.
            if(QuantityID == "Storage") {
                // Getting quantity from SimpleModelEngine

                TimeStamp timestamp = (TimeStamp) GetCurrentTime();                
                DateTime dt = org.OpenMI.DevelopmentSupport.CalendarConverter.ModifiedJulian2Gregorian(timestamp.ModifiedJulianDay);
                                
                System.IO.StreamWriter sw = new System.IO.StreamWriter(dir+"results_storage.txt", true);
                // Same "watersheds:N" parsing as SetValues.
                int wsIndex = Convert.ToInt32(ElementSetID.Split(d)[1]);
                values = new double[1];
                sw.WriteLine(dt.ToShortDateString() + ", " + Convert.ToString(_simpleModelEngine.GetStorage(wsIndex)));
                sw.Close();          

                values[0] = _simpleModelEngine.GetStorage(wsIndex);

			}else{
                throw new Exception("Illegal QuantityID in GetValues method in water balance model");
            }

            return new ScalarSet(values);
		}

		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		public string GetComponentID() {
			return "Water Balance";
		}

		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		public string GetComponentDescription() {
            return "Water Balance";
		}

		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		public string GetModelID() {
			return _simpleModelEngine.GetModelID();
		}
        
		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		public string GetModelDescription() {
            return _simpleModelEngine.GetModelDescription();
		}

		/// <summary>
		/// 
		/// </summary>
		public void Finish() {
			_simpleModelEngine.Finish();
		}

		/// <summary>
		/// 
		/// </summary>
		public void Dispose() {
		}

		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		public ITimeStamp GetEarliestNeededTime() {

            // In this example we are using a pull driven methodology (exchange on computation) which means
            // that whatever values we return the model will start calculating them so we return the current 
            // model time. We might as well have returned a specific time rather than the current time.
                        
            // Get current model time
            double currentTime = _simulationStartTime + _simpleModelEngine.GetCurrentTime()/86400;

            return new TimeStamp(currentTime);            
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="properties"></param>
        public void Initialize(Hashtable properties) {
            // Create the engine that the engine wrapper communicates with
            _simpleModelEngine = new SimpleModelEngine();
            // Initialize the engine
            _simpleModelEngine.Initialize(null);

            // Get the simulation start date from the SimpleModelEngine
            // and calculate the simulation start time from the start date.
            char[] del = {'-',' ',':'};
            // The date must read "yyyy-MM-dd HH:mm:ss". For example, "2005-01-01 00:00:00" splits
            // into six fields; fewer fields throw IndexOutOfRangeException.
            string[] startDate = _simpleModelEngine.GetSimulationStartDate().Split(del);
            int year = Convert.ToInt32(startDate[0]);
            int month = Convert.ToInt32(startDate[1]);
            int day = Convert.ToInt32(startDate[2]);
            int hour = Convert.ToInt32(startDate[3]);
            int minute = Convert.ToInt32(startDate[4]);
            int second = Convert.ToInt32(startDate[5]);
            System.DateTime start = new System.DateTime(year, month, day, hour, minute, second);
            _simulationStartTime = org.OpenMI.DevelopmentSupport.CalendarConverter.Gregorian2ModifiedJulian(start);

            // Define all the quantities. The two "flows":
            // -------------------------------------------------------------------------
            Dimension inFlowDimension = new Dimension();
            inFlowDimension.SetPower(DimensionBase.Length, 3);  
            inFlowDimension.SetPower(DimensionBase.Time, -1);
            Unit inFlowUnit = new Unit("m3/sec", 1.0, 0.0, "m3/sec");
            // The ID "InFlow", not the description, is what SetValues compares against.
            Quantity inFlow = new Quantity(inFlowUnit, "description", "InFlow", org.OpenMI.Standard.ValueType.Scalar, inFlowDimension);
            
            Dimension outFlowDimension = new Dimension();
            outFlowDimension.SetPower(DimensionBase.Length, 3);
            outFlowDimension.SetPower(DimensionBase.Time, -1);
            Unit outFlowUnit = new Unit("m3/sec", 1.0, 0.0, "m3/sec");
            Quantity outFlow = new Quantity(outFlowUnit, "description", "OutFlow", org.OpenMI.Standard.ValueType.Scalar, outFlowDimension);

            // The quantity "Storage" (only an output quantity, since we don't want to change the storage artificially):
            // -------------------------------------------------------------------------
            Dimension storageDimension = new Dimension();
            storageDimension.SetPower(DimensionBase.Length, 3);            
            Unit storageUnit = new Unit("m3", 1.0, 0.0, "m3");
            Quantity storage = new Quantity(storageUnit, "description", "Storage", org.OpenMI.Standard.ValueType.Scalar, storageDimension);

			// -------------------------------------------------------------------------
			// Read the position of the elements
			// -------------------------------------------------------------------------
			
			System.IO.StreamReader sr   = new System.IO.StreamReader(dir+"watershed.txt");

			int numWatersheds = 0;
			// watershed.txt holds one "id,x,y" vertex per line, and consecutive lines with the
			// same id make one polygon.
			string st = sr.ReadLine();

			_inputExchangeItems		= new ArrayList();
			_outputExchangeItems	= new ArrayList();

			while(st != null)
			{
				// Watersheds are numbered from 1 in file order. File ids only mark where one
				// polygon ends, so a repeated id further down starts a new watershed.
				numWatersheds++;
				ElementSet elementSet = new ElementSet("watershed","watersheds:"+numWatersheds.ToString(), ElementType.XYPolygon, new SpatialReference("ref"));
				Element element = new Element("watershed"+numWatersheds.ToString());
				elementSet.AddElement(element);

				string actualID,nextID;

				do
				{
					actualID = st.Split(',')[0];
					// Coordinates are parsed with the current culture.
					double x = Convert.ToDouble(st.Split(',')[1]);
					double y = Convert.ToDouble(st.Split(',')[2]);

					element.AddVertex(new Vertex(x,y,0));

					st = sr.ReadLine(); 
					// At end of file the polygon is finished, and because st is null the outer
					// loop also ends.
					if(st == null) break;
					nextID = st.Split(',')[0];
				}while(actualID == nextID);

				InputExchangeItem inputInflow = new InputExchangeItem();
				inputInflow.ElementSet = elementSet;
				inputInflow.Quantity = inFlow;
				InputExchangeItem inputOutflow = new InputExchangeItem();
				inputOutflow.ElementSet = elementSet;
				inputOutflow.Quantity = outFlow;
				OutputExchangeItem outputStorage = new OutputExchangeItem();
				outputStorage.ElementSet = elementSet;
				outputStorage.Quantity = storage;

				// Each watershed adds inputs 2k (inflow) and 2k+1 (outflow) and output k (storage)
				// for watershed k+1. An empty file leaves both lists empty.
				_inputExchangeItems.Add(inputInflow);
				_inputExchangeItems.Add(inputOutflow);
				_outputExchangeItems.Add(outputStorage);
			}
        }

		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		public bool PerformTimeStep() {
        	_simpleModelEngine.PerformTimeStep();
            return true;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="QuantityID"></param>
		/// <param name="ElementSetID"></param>
		/// <returns></returns>
		public ITime GetInputTime(string QuantityID, string ElementSetID) {
            // Return the model time the SimpleModelEngine is asking input for.
            // Get the time step number to ask for input from the SimpleModelEngine
            double currentTime = _simulationStartTime + _simpleModelEngine.GetInputTime()/86400;
            // GetInputTime is in seconds like GetCurrentTime and is converted the same way.
            return new TimeStamp(currentTime);
		}

		public int GetInputExchangeItemCount() 		
		{
			return _inputExchangeItems.Count;
		}

		public int GetOutputExchangeItemCount() 
		{ 
			return _outputExchangeItems.Count;
		}
       
		public OutputExchangeItem GetOutputExchangeItem(int exchangeItemIndex) 
		{
			return (OutputExchangeItem)_outputExchangeItems[exchangeItemIndex];
		}

		public InputExchangeItem GetInputExchangeItem(int exchangeItemIndex) 
		{
			return (InputExchangeItem)_inputExchangeItems[exchangeItemIndex];
		}
	}
}
