/*
 * Plugs the water balance engine into the OpenMI LinkableEngine base by giving it a
 * SimpleModelEngineWrapper as its engine access.
 */
using org.OpenMI.Utilities.Wrapper;

namespace edu.Elrezo.ModelComponents.SimpleModel.Wrapper {
	/// <summary>
	/// Summary description for SimpleModelOpenMIComponent.
	/// </summary>
	public class SimpleModelOpenMIComponent : LinkableEngine {
		public SimpleModelOpenMIComponent() {
			_engineApiAccess = new SimpleModelEngineWrapper();
		}

		/// <summary>
		/// Assigns a new wrapper, replacing any wrapper the constructor already stored.
		/// </summary>
		protected override void SetEngineApiAccess() {
			_engineApiAccess = new SimpleModelEngineWrapper();
		}
	}
}
