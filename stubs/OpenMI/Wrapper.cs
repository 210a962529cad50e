// Stands in for the OpenMI 1.x SDK (org.OpenMI.Utilities.Wrapper), which no registry serves:
// the engine interfaces that a wrapped engine implements, and LinkableEngine, which makes it an ILinkableComponent.
using System.Collections;
using org.OpenMI.Standard;
using org.OpenMI.Backbone;

namespace org.OpenMI.Utilities.Wrapper
{
    public interface IRunEngine
    {
        void Initialize(Hashtable properties);
        bool PerformTimeStep();
        ITime GetCurrentTime();
        ITime GetInputTime(string QuantityID, string ElementSetID);
        ITimeStamp GetEarliestNeededTime();
        void SetValues(string QuantityID, string ElementSetID, IValueSet values);
        IValueSet GetValues(string QuantityID, string ElementSetID);
        double GetMissingValueDefinition();
        string GetComponentID();
        string GetComponentDescription();
        void Finish();
        void Dispose();
    }

    public interface IEngine : IRunEngine
    {
        string GetModelID();
        string GetModelDescription();
        ITimeSpan GetTimeHorizon();
        int GetInputExchangeItemCount();
        int GetOutputExchangeItemCount();
        InputExchangeItem GetInputExchangeItem(int exchangeItemIndex);
        OutputExchangeItem GetOutputExchangeItem(int exchangeItemIndex);
    }

    /// <summary>
    /// The ILinkableComponent of the engine it wraps, pull-driven: asked for values at a time, it runs
    /// the engine forward to that time and asks the source of each incoming link for inputs on the way.
    /// </summary>
    public abstract class LinkableEngine : ILinkableComponent
    {
        protected IEngine _engineApiAccess;
        private Hashtable _links = new Hashtable();

        protected abstract void SetEngineApiAccess();

        public void Initialize(IArgument[] properties)
        {
            SetEngineApiAccess();
            Hashtable arguments = new Hashtable();
            foreach (IArgument argument in properties)
            {
                arguments.Add(argument.Key, argument.Value);
            }
            _engineApiAccess.Initialize(arguments);
        }

        public string ComponentID
        {
            get { return _engineApiAccess.GetComponentID(); }
        }

        public string ComponentDescription
        {
            get { return _engineApiAccess.GetComponentDescription(); }
        }

        public string ModelID
        {
            get { return _engineApiAccess.GetModelID(); }
        }

        public string ModelDescription
        {
            get { return _engineApiAccess.GetModelDescription(); }
        }

        public int InputExchangeItemCount
        {
            get { return _engineApiAccess.GetInputExchangeItemCount(); }
        }

        public int OutputExchangeItemCount
        {
            get { return _engineApiAccess.GetOutputExchangeItemCount(); }
        }

        public IInputExchangeItem GetInputExchangeItem(int inputExchangeItemIndex)
        {
            return _engineApiAccess.GetInputExchangeItem(inputExchangeItemIndex);
        }

        public IOutputExchangeItem GetOutputExchangeItem(int outputExchangeItemIndex)
        {
            return _engineApiAccess.GetOutputExchangeItem(outputExchangeItemIndex);
        }

        public ITimeSpan TimeHorizon
        {
            get { return _engineApiAccess.GetTimeHorizon(); }
        }

        public ITimeStamp EarliestInputTime
        {
            get { return _engineApiAccess.GetEarliestNeededTime(); }
        }

        public void AddLink(ILink link)
        {
            _links.Add(link.ID, link);
        }

        public void RemoveLink(string linkID)
        {
            _links.Remove(linkID);
        }

        public string Validate()
        {
            return null;
        }

        /// <summary>
        /// Steps the engine until its time reaches the asked time, then returns the engine's values
        /// at its current time, which may lie past the asked one; OpenMI's LinkableEngine instead
        /// buffers output values and interpolates them to the asked time.
        /// </summary>
        public IValueSet GetValues(ITime time, string linkID)
        {
            while (((ITimeStamp)_engineApiAccess.GetCurrentTime()).ModifiedJulianDay < ((ITimeStamp)time).ModifiedJulianDay)
            {
                foreach (ILink input in _links.Values)
                {
                    if (input.TargetComponent != this) continue;
                    ITime inputTime = _engineApiAccess.GetInputTime(input.TargetQuantity.ID, input.TargetElementSet.ID);
                    IValueSet values = input.SourceComponent.GetValues(inputTime, input.ID);
                    _engineApiAccess.SetValues(input.TargetQuantity.ID, input.TargetElementSet.ID, ConvertUnit(values, input.SourceQuantity.Unit, input.TargetQuantity.Unit));
                }
                _engineApiAccess.PerformTimeStep();
            }
            ILink link = (ILink)_links[linkID];
            return _engineApiAccess.GetValues(link.SourceQuantity.ID, link.SourceElementSet.ID);
        }

        private IValueSet ConvertUnit(IValueSet values, IUnit source, IUnit target)
        {
            // Converts only element 0 and returns a one-value set, whatever the input holds;
            // OpenMI's wrapper converts every element.
            IScalarSet scalars = (IScalarSet)values;
            double missing = _engineApiAccess.GetMissingValueDefinition();
            double value = scalars.GetScalar(0);
            if (value != missing)
            {
                value = (value * source.ConversionFactorToSI + source.OffSetToSI - target.OffSetToSI) / target.ConversionFactorToSI;
            }
            return new ScalarSet(new double[] { value });
        }

        public void Finish()
        {
            _engineApiAccess.Finish();
        }

        public void Dispose()
        {
            _engineApiAccess.Dispose();
        }
    }
}
