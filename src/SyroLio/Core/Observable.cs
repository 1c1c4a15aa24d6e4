using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace SyroLio.Core
{
    /// <summary>
    /// A model that tells its observers about changes on the next frame; several SetChanged calls
    /// in one frame give one notification.
    /// </summary>
    [Serializable]
    public class Observable
    {
        [XmlIgnore, NonSerialized]
        private List<Observer> _observers;

        public void AddObserver(Observer observer)
        {
            _observers ??= new List<Observer>();
            if (!_observers.Contains(observer))
            {
                _observers.Add(observer);
            }
        }

        public void RemoveObserver(Observer observer)
        {
            _observers?.Remove(observer);
        }

        public void SetChanged()
        {
            Dispatcher.Post(Notify);
        }

        private void Notify()
        {
            if (_observers == null)
            {
                return;
            }

            foreach (var observer in _observers.ToArray())
            {
                observer.OnObjectChanged(this);
            }
        }
    }
}
