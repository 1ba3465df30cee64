using System.ComponentModel;

namespace resourcesGui
{
    /// <summary>
    /// Base of the data contexts: raises property change notifications for the views.
    /// </summary>
    public class DataContextBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void FirePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public void FirePropertiesChanged(params string[] propertyNames)
        {
            foreach (string propertyName in propertyNames)
                FirePropertyChanged(propertyName);
        }
    }
}
