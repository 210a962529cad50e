// Stands in for the OpenMI 1.x SDK (org.OpenMI.Standard), which no registry serves:
// only the interfaces and enums that this project's components and host call.
namespace org.OpenMI.Standard
{
    /// <summary>
    /// These enums carry only the members this project uses; OpenMI's ValueType also has Vector,
    /// and its DimensionBase lists eight base quantities, from Length to Currency, not two.
    /// </summary>
    public enum ValueType { Scalar }
    public enum ElementType { XYPoint, XYPolygon }
    public enum DimensionBase { Length, Time }
    public enum EventType { Other }

    public interface IArgument
    {
        string Key { get; }
        string Value { get; }
    }

    /// <summary>
    /// Empty in this stub; OpenMI's IDimension declares GetPower, so powers set on a Dimension here
    /// can't be read back.
    /// </summary>
    public interface IDimension { }

    public interface IUnit
    {
        string ID { get; }
        string Description { get; }
        double ConversionFactorToSI { get; }
        double OffSetToSI { get; }
    }

    public interface IQuantity
    {
        string ID { get; }
        string Description { get; }
        IUnit Unit { get; }
        ValueType ValueType { get; }
        IDimension Dimension { get; }
    }

    public interface IElementSet
    {
        string ID { get; }
        string Description { get; }
        ElementType ElementType { get; }
        string GetElementID(int elementIndex);
    }

    public interface IExchangeItem
    {
        IQuantity Quantity { get; }
        IElementSet ElementSet { get; }
    }

    public interface IInputExchangeItem : IExchangeItem { }

    public interface IOutputExchangeItem : IExchangeItem { }

    public interface ITime { }

    public interface ITimeStamp : ITime
    {
        double ModifiedJulianDay { get; }
    }

    public interface ITimeSpan : ITime
    {
        ITimeStamp Start { get; }
        ITimeStamp End { get; }
    }

    public interface IValueSet { }

    public interface IScalarSet : IValueSet
    {
        double GetScalar(int elementIndex);
    }

    public interface ILink
    {
        string ID { get; }
        ILinkableComponent SourceComponent { get; }
        IQuantity SourceQuantity { get; }
        IElementSet SourceElementSet { get; }
        ILinkableComponent TargetComponent { get; }
        IQuantity TargetQuantity { get; }
        IElementSet TargetElementSet { get; }
    }

    public interface IEvent { }

    public interface IListener { }

    public interface IPublisher
    {
        EventType GetPublishedEventType(int providedEventTypeIndex);
        int GetPublishedEventTypeCount();
        void SendEvent(IEvent Event);
        void Subscribe(IListener listener, EventType eventType);
        void UnSubscribe(IListener listener, EventType eventType);
    }

    public interface ILinkableComponent
    {
        string ComponentID { get; }
        string ComponentDescription { get; }
        string ModelID { get; }
        string ModelDescription { get; }
        int InputExchangeItemCount { get; }
        int OutputExchangeItemCount { get; }
        ITimeSpan TimeHorizon { get; }
        ITimeStamp EarliestInputTime { get; }
        void Initialize(IArgument[] properties);
        IInputExchangeItem GetInputExchangeItem(int inputExchangeItemIndex);
        IOutputExchangeItem GetOutputExchangeItem(int outputExchangeItemIndex);
        void AddLink(ILink link);
        void RemoveLink(string linkID);
        string Validate();
        IValueSet GetValues(ITime time, string linkID);
        void Finish();
        void Dispose();
    }
}
