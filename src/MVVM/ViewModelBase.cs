/*
 * Gives view-models property-change notification and a Dispose that forwards to an overridable
 * OnDispose hook.
 */
using System;
using System.ComponentModel;

namespace Kies.MVVM
{
    /// <summary>
    /// Base of the view-models: property change notification and disposal.
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged, IDisposable
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual string DisplayName { get; set; }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the handler to a local first means a handler removed on another thread
            // between the null check and the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public void Dispose()
        {
            OnDispose();
        }

        protected virtual void OnDispose()
        {
        }
    }
}
