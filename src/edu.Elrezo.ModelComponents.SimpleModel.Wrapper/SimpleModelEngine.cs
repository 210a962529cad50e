using System;
using System.Collections;
using org.OpenMI.Standard;
using System.IO;


namespace edu.Elrezo.ModelComponents.SimpleModel.Wrapper {
	/// <summary>
	/// Summary description for SimpleModelEngine.
	/// </summary>
	public class SimpleModelEngine  {
        /** Storage of the system SimpleModel */
        private IDictionary _storage;
        /** Current time for the SimpleModel */
        private double _currentTime;
        /** Current time step number */
        private int _currentTimeStepNumber;
        /** X coordinates of nodes */
        private ArrayList _XCords;
        /** Y coordinates of nodes */
        private ArrayList _YCords;
		private string dir = @"";

        /// <summary>
        ///  Adds a value to the storage of a specific node.
        /// </summary>
        /// <param name="index">The index of the node</param>
        /// <param name="inflow">The amount of runoff added to the node</param>
        public void AddInflow(int index, double inflow) {
            _storage[index] = Convert.ToDouble(_storage[index]) + inflow * GetTimeStepLength();
        }

		/// <summary>
		/// 
		/// </summary>
		/// <param name="properties"></param>
		public void Initialize(IArgument[] properties) {
            _currentTimeStepNumber = 0;
            _storage = new Hashtable();
            // The value is a boxed int, not a double, so readers must use Convert rather than a
            // cast.
            _storage.Add(1, 0);
            _XCords = new ArrayList();
            _XCords.Add(1000.0);
            _XCords.Add(7000.0);
            _XCords.Add(9000.0);
            _XCords.Add(14000.0);
            _YCords = new ArrayList();
            _YCords.Add(9000.0);
            _YCords.Add(6000.0);
            _YCords.Add(3000.0);
            _YCords.Add(1000.0);
		}

		/// <summary>
		/// 
		/// </summary>
		public void Finish() {
		}

		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		public double GetCurrentTime() {
			return _currentTime;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
        public string GetModelDescription() {
            return "simple water balance model";
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public double GetStorage(int index) {
            // An index never seeded or added to returns 0.
            return Convert.ToDouble(_storage[index]);
        }

		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		public string GetModelID() {
			return "Water Balance";
		}

		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		public double GetInputTime() {
			// Computed from the step count and the current file value, e.g. 3600 s × 3 steps =
			// 10800. _currentTime instead sums the lengths read at each step.
			return GetTimeStepLength()*_currentTimeStepNumber;
		}

		/// <summary>
        /// Returns the SimpleModel start date. The start date is defined in the file model_parameters.txt.
        /// 
        /// The number of time steps the simulation runs for is not returned from this method. The number of time steps that the underlying modek runs for is 
        /// can be calculated from the information in model_parameters.txt by dividing the simulation length with the length of time steps.
        /// 
        /// This information is used by wrapper engine to set the simulation time horizon for the particular solver that is attached to it.
        /// 
		/// </summary>
        /// <returns>
        /// Returns the simulation start date as a string in the format YYYY-MM-DD hh:mm:ss
        /// </returns>
		public string GetSimulationStartDate() {
            // The true argument lets the reader detect the encoding from a byte order mark.
            StreamReader sr = new StreamReader(dir + "model_parameters.txt", true);
            // Ignore the first line containing information about the format of the file
            string s = sr.ReadLine();
            s = sr.ReadLine();
            string ret = s.Split(',')[0];
            sr.Close();
            return ret;
		}
        
        /// <summary>
        /// 
        /// </summary>
        /// <param name="nodeIndex"></param>
        /// <returns></returns>
        public double GetXCoordinate(int nodeIndex) {
            // The cast works because every entry was added as a double literal. Indexes are
            // zero-based, 0 to 3, and others throw.
            return (double)_XCords[nodeIndex];
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="nodeIndex"></param>
        /// <returns></returns>
        public double GetYCoordinate(int nodeIndex) {
            return (double)_YCords[nodeIndex];
        }

		/// <summary>
		/// 
		/// </summary>
		public void PerformTimeStep() {
            _currentTime = _currentTime + GetTimeStepLength();
            // This counter drives GetInputTime, so it must advance together with _currentTime.
            _currentTimeStepNumber++;
		}

        /// <summary>
        /// Returns the length of time steps in seconds. This information is defined in the file model_parameters.txt.
        /// 
        /// This information is used by wrapper engine to set the length of the time step.
        /// 
        /// </summary>
        /// <returns></returns>
        public double GetTimeStepLength() {
            StreamReader sr = new StreamReader(dir + "model_parameters.txt", true);
            // Ignore the first line containing information about the format of the file
            string s = sr.ReadLine();
            s = sr.ReadLine();            
            // The second line holds comma-separated fields: start date, step length in seconds,
            // number of steps. Parsing uses the current culture.
            double ret = Convert.ToDouble(s.Split(',')[1]); 
            sr.Close();
            return ret;
        }

        /// <summary>
        /// Returns the number of time steps the SimpleModel is performing when it is run completely from its start time and to 
        /// the end time specified in the file model_parameters.txt.
        /// 
        /// This information is used by wrapper engine to set the time horizon for the simulation.
        /// 
        /// </summary>
        /// <returns></returns>
        public int GetNumberOfTimeSteps() {
            StreamReader sr = new StreamReader(dir + "model_parameters.txt", true);
            // Ignore the first line containing information about the format of the file
            string s = sr.ReadLine();
            s = sr.ReadLine();
            int ret = Convert.ToInt32(s.Split(',')[2]);
            sr.Close();
            return ret;
        }
	}
}
