namespace Antelope
{
    using System;
    using System.ComponentModel;

    /// <summary>
    /// Base of the view models: raises property changes for bindings; an empty name tells the
    /// bindings that every property changed.
    /// </summary>
    public class ViewModelBase : INotifyPropertyChanged, IDisposable
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public virtual void Dispose()
        {
        }
    }
}
