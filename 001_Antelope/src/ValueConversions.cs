using System;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Data;
using System.Windows.Controls;
using System.Windows.Xps.Packaging;
using System.Globalization;
using Wrapper;
using Abt.Controls.SciChart;

namespace Antelope
{
    [ValueConversion(typeof(DoubleRange), typeof(Double))]
    internal class AxisLimitsToMajorDeltaConverter : MarkupExtensionSingleton<AxisLimitsToMajorDeltaConverter>, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value must be a DoubleRange, or the cast throws.
            DoubleRange range = (DoubleRange)value;
            // One major tick is placed every tenth of the range, which matches the ten-cell grid.
            // For example, a range of -1..1 gives a step of 0.2. An empty or reversed range falls
            // back to a step of 1.
            if (range.Diff > 0)
            {
                return range.Diff / 10;
            }
            return 1;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }


    /// <summary>
    /// Name and value row of the stability data
    /// </summary>
    public class StabilityDataItem
    {
        /// <summary>
        /// Name of the Stability Data
        /// </summary>
        private string m_itemName;
        /// <summary>
        /// Data actually showing how the process is stabile
        /// </summary>
        private string m_itemData;
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="key">key to store value</param>
        /// <param name="value">string data value</param>
        public StabilityDataItem(string key, string value)
        {
            m_itemName = key;
            m_itemData = value;
        }
        /// <summary>
        /// Property storing the string name
        /// </summary>
        public string ItemName
        {
            get { return m_itemName; }
            set { m_itemName = value; }
        }

        /// <summary>
        /// Property storing the string data
        /// </summary>
        public string ItemData
        {
            get { return m_itemData; }
            set { m_itemData = value; }
        }
    }

    /// <summary>
    /// Contains the spectrum color with their amount of points.
    /// Helper class for graph UI.
    /// </summary>
    class ColorSpectrumItem
    {
        public ColorSpectrumItem(System.Windows.Media.Color color, int count)
        {
            SpectrumColor = new System.Windows.Media.SolidColorBrush(color);
            Count = count;
        }

        public Brush SpectrumColor
        {
            get;
            set;
        }

        public int Count
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Helper class for UI setup. Every instance is graph UI representation for one of GraphType.
    /// </summary>
    public class GraphTypeUi
    {
        public string ImagePath
        {
            get
            {
                string path = string.Empty;
                if (Type != null)
                {
                    // The icon path is built from the graph type's NameId. A null Type gives an
                    // empty path.
                    path = string.Format(@"/GraphTypeIcons/{0}.png", ((GraphType)Type).NameId);
                }
                return path;
            }
        }
        public string HoveredImagePath
        {
            get;
            private set;
        }
        public string DisabledImagePath
        {
            get
            {
                // default to line
                string graphTypeNameId = Type != null ? ((GraphType)Type).NameId : GraphType.Line.NameId;
                return string.Format(@"/GraphTypeIcons/{0}Disabled.png", graphTypeNameId);
            }
        }
        public string Text
        {
            get
            {
                string text = string.Empty;
                if (Type != null)
                {
                    text = ((GraphType)Type).Name;
                }
                else
                {
                    text = "Apply to all";
                }
                return text;
            }
        }
        public object Type { get; private set; }
        /// <summary>
        /// The argument is kept as object, and its getters cast it to GraphType. Any other non-null
        /// type would throw when read.
        /// </summary>
        public GraphTypeUi(object graphType)
        {
            Type = graphType;
        }
    }

}
