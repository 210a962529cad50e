// Stands in for the OpenMI 1.x SDK (org.OpenMI.Backbone), which no registry serves:
// plain classes for the org.OpenMI.Standard interfaces, with the argument order that this project calls.
using System.Collections;
using org.OpenMI.Standard;

namespace org.OpenMI.Backbone
{
    public class Unit : IUnit
    {
        public Unit(string id, double conversionFactorToSI, double offSetToSI, string description)
        {
            ID = id;
            ConversionFactorToSI = conversionFactorToSI;
            OffSetToSI = offSetToSI;
            Description = description;
        }

        public string ID { get; set; }
        public string Description { get; set; }
        public double ConversionFactorToSI { get; set; }
        public double OffSetToSI { get; set; }
    }

    public class Dimension : IDimension
    {
        /// <summary>
        /// One power per DimensionBase member of this stub, two in all, so SetPower throws for any
        /// value past Time; OpenMI's Dimension keeps a power for every base quantity and gives it
        /// back through GetPower.
        /// </summary>
        private double[] _powers = new double[2];

        public void SetPower(DimensionBase baseQuantity, double power)
        {
            _powers[(int)baseQuantity] = power;
        }
    }

    public class Quantity : IQuantity
    {
        public Quantity(string id) : this(new Unit("", 1.0, 0.0, ""), "", id, ValueType.Scalar, new Dimension())
        {
        }

        public Quantity(IUnit unit, string description, string id, ValueType valueType, IDimension dimension)
        {
            Unit = unit;
            Description = description;
            ID = id;
            ValueType = valueType;
            Dimension = dimension;
        }

        public string ID { get; set; }
        public string Description { get; set; }
        public IUnit Unit { get; set; }
        public ValueType ValueType { get; set; }
        public IDimension Dimension { get; set; }
    }

    public class SpatialReference
    {
        public SpatialReference(string id)
        {
            ID = id;
        }

        public string ID { get; set; }
    }

    public class Vertex
    {
        public Vertex(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
    }

    public class Element
    {
        private ArrayList _vertices = new ArrayList();

        public Element(string id)
        {
            ID = id;
        }

        public string ID { get; set; }

        public void AddVertex(Vertex vertex)
        {
            _vertices.Add(vertex);
        }
    }

    /// <summary>
    /// Only stores elements and their vertices: there is no ElementCount, vertex count or
    /// coordinate access as in OpenMI's ElementSet, and GetElementID throws for an index beyond the
    /// elements added.
    /// </summary>
    public class ElementSet : IElementSet
    {
        private ArrayList _elements = new ArrayList();

        public ElementSet(string description, string id, ElementType elementType, SpatialReference spatialReference)
        {
            Description = description;
            ID = id;
            ElementType = elementType;
            SpatialReference = spatialReference;
        }

        public string ID { get; set; }
        public string Description { get; set; }
        public ElementType ElementType { get; set; }
        public SpatialReference SpatialReference { get; set; }

        public void AddElement(Element element)
        {
            _elements.Add(element);
        }

        public string GetElementID(int elementIndex)
        {
            return ((Element)_elements[elementIndex]).ID;
        }
    }

    public class InputExchangeItem : IInputExchangeItem
    {
        public IQuantity Quantity { get; set; }
        public IElementSet ElementSet { get; set; }
    }

    public class OutputExchangeItem : IOutputExchangeItem
    {
        public IQuantity Quantity { get; set; }
        public IElementSet ElementSet { get; set; }
    }

    public class TimeStamp : ITimeStamp
    {
        public TimeStamp(double modifiedJulianDay)
        {
            ModifiedJulianDay = modifiedJulianDay;
        }

        public double ModifiedJulianDay { get; set; }
    }

    public class TimeSpan : ITimeSpan
    {
        public TimeSpan(ITimeStamp start, ITimeStamp end)
        {
            Start = start;
            End = end;
        }

        public ITimeStamp Start { get; set; }
        public ITimeStamp End { get; set; }
    }

    public class ScalarSet : IScalarSet
    {
        private double[] _values;

        public ScalarSet(double[] values)
        {
            _values = values;
        }

        public double GetScalar(int elementIndex)
        {
            return _values[elementIndex];
        }
    }

    /// <summary>
    /// Joins an output exchange item of a source component to an input exchange item of a target
    /// component; a host that pulls values itself leaves the target empty.
    /// </summary>
    public class Link : ILink
    {
        public Link(string id, ILinkableComponent sourceComponent, IExchangeItem source, ILinkableComponent targetComponent, IExchangeItem target)
        {
            ID = id;
            SourceComponent = sourceComponent;
            SourceQuantity = source.Quantity;
            SourceElementSet = source.ElementSet;
            TargetComponent = targetComponent;
            if (target != null)
            {
                TargetQuantity = target.Quantity;
                TargetElementSet = target.ElementSet;
            }
        }

        public string ID { get; set; }
        public ILinkableComponent SourceComponent { get; set; }
        public IQuantity SourceQuantity { get; set; }
        public IElementSet SourceElementSet { get; set; }
        public ILinkableComponent TargetComponent { get; set; }
        public IQuantity TargetQuantity { get; set; }
        public IElementSet TargetElementSet { get; set; }
    }
}
