/*
 * Contract for a graph view model that can freeze or unfreeze a channel, refresh the frozen data,
 * or open it as a log, with change notification.
 */
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows.Input;
using Wrapper;
using Abt.Controls.SciChart.Visuals.RenderableSeries;
using Abt.Controls.SciChart.Model.DataSeries;

namespace Antelope
{
    public interface IFreezeGraphViewModel: INotifyPropertyChanged
    {
        bool IsFreezedChannel { get; }
        ICommand FreezeUnfreezeCommand { get; }
        ICommand UpdateFreezeCommand { get; }
        ICommand OpenAsLogCommand { get; }
    }
}
