/*
 * Provides a histogram chart user control with a settings popup that two click handlers show and
 * hide, plus two observable integer collections that fill themselves with fixed preset values when
 * constructed. The popup's open state lives only in its IsOpen property, so the handlers may run
 * in any order. Each collection ends construction already holding its full list.
 */
namespace Antelope
{
    #region USING DIRECTIVES

    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Collections.ObjectModel;
    using System.Windows.Threading;
    using System.Windows.Forms;

    using Abt.Controls.SciChart;
    using Abt.Controls.SciChart.Visuals;
    using Abt.Controls.SciChart.Visuals.Annotations;
    using Abt.Controls.SciChart.Visuals.Axes;
    using Abt.Controls.SciChart.Visuals.RenderableSeries;
    using Abt.Controls.SciChart.Model.DataSeries;

    using Color = System.Windows.Media.Color;
    using ColorConverter = System.Windows.Media.ColorConverter;
    using FontFamily = System.Windows.Media.FontFamily;
    using MouseEventArgs = System.Windows.Input.MouseEventArgs;
    using Binding = System.Windows.Data.Binding;
    using UserControl = System.Windows.Controls.UserControl;
    #endregion

    /// <summary>
    ///  Histogram chart view with a settings popup.
    ///</summary>
    public partial class GraphHistogramView : UserControl
    {        
        public GraphHistogramView()
        {
            // Builds the visual tree from the markup, which creates the GraphSettingPopup field
            // the handlers below use, so it must run before either handler fires.
            InitializeComponent();
        }

        private void AddButton_Click(object sender, RoutedEventArgs e)
        {
        }

        private void ShowSettingPopup_Click(object sender, RoutedEventArgs e)
        {
            // If the popup is already open this just assigns true again, so repeated clicks change
            // nothing.
            GraphSettingPopup.IsOpen = true;
        }

        private void HideSettingPopup_Click(object sender, RoutedEventArgs e)
        {
            GraphSettingPopup.IsOpen = false;
        }
    }

     ///<summary>
    ///Collection of int having initial size.
    ///</summary>
    public class InitialSizeList : System.Collections.ObjectModel.ObservableCollection<int>
    {
        public InitialSizeList():base()
        {
            // Fifteen entries in ascending order: steps of 10 from 10 to 50, then steps of 100
            // from 100 to 1000.
            this.Add(10);
            this.Add(20);
            this.Add(30);
            this.Add(40);
            this.Add(50);
            this.Add(100);
            this.Add(200);
            this.Add(300);
            this.Add(400);
            this.Add(500);
            this.Add(600);
            this.Add(700);
            this.Add(800);
            this.Add(900);
            this.Add(1000);
        }
    }
    ///<summary>
    ///Collection of int having bin sizes list.
    ///</summary>

    public class BinSizesList : System.Collections.ObjectModel.ObservableCollection<int>
    {
        public BinSizesList() :base()
        {
            // Five sizes in ascending order; the order of adding fixes each value's index.
            this.Add(5);
            this.Add(10);
            this.Add(25);
            this.Add(50);
            this.Add(100);
        }
    }
}
