using System;
using System.Collections.Generic;
using Ace.Layout.DisplayAreas.Management.Observers;

namespace Ace.Layout.DisplayAreas.Management
{
    /// Contains the responsibility of managing objects that observe DisplayArea changes
    public class DisplayAreaUpdateMonitor : IDisplayAreaUpdateMonitor, IDisplayAreaChangeObserver
    {
        #region Data Members

        /// <summary>
        /// List of IDisplayAreaChangeObservers to notify when a DisplayArea is updated.
        /// </summary>
        private List<IDisplayAreaChangeObserver> displayAreaChangeObservers;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="DisplayAreaUpdateMonitor"/> class.
        /// </summary>
        public DisplayAreaUpdateMonitor()
        {
            displayAreaChangeObservers = new List<IDisplayAreaChangeObserver>();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Add an IDisplayAreaChangeObserver.
        /// </summary>
        /// <param name="observer">The observer to add.</param>
        public void Add(IDisplayAreaChangeObserver observer)
        {
            // Null and duplicate observers are ignored, so each observer is notified at most once
            // per update.
            if (observer == null || displayAreaChangeObservers.Contains(observer))
            {
                return;
            }

            displayAreaChangeObservers.Add(observer);
        }

        /// <summary>
        /// Observers should be notified when DisplayAreas update.
        /// </summary>
        public void DisplayAreaUpdated(DisplayAreaState displayArea)
        {
            // Returns early when there are no observers.
            if (ListUtils.IsNullOrEmpty(displayAreaChangeObservers))
            {
                return;
            }

            // The observers are notified from a copy, so an observer may add or remove observers
            // during the callback without breaking the loop.
            Queue<IDisplayAreaChangeObserver> observerQueue = GetObserverQueue();

            // The loop ends once the queue is empty, since Dequeue throws on an empty queue.
            while (observerQueue.Count > 0) // run loop here to keep it a function scoped operation
            {
                IDisplayAreaChangeObserver observer = observerQueue.Dequeue();
                observer.DisplayAreaUpdated(displayArea);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Copies the registered observers into a queue, so that the list may change while the observers are notified.
        /// </summary>
        /// <returns>Queue of the registered observers.</returns>
        private Queue<IDisplayAreaChangeObserver> GetObserverQueue()
        {
            Queue<IDisplayAreaChangeObserver> observersBackup = new Queue<IDisplayAreaChangeObserver>();
            for (int i = 0, iMax = ListUtils.GetCount(displayAreaChangeObservers); i < iMax; i++)
            {
                observersBackup.Enqueue(displayAreaChangeObservers[i]);
            }

            return observersBackup;
        }

        /// <summary>
        /// Stop an IDisplayAreaChangeObserver from being monitored.
        /// </summary>
        /// <param name="observer">Object to remove from the list of changes to get notifications.</param>
        public void Remove(IDisplayAreaChangeObserver observer)
        {
            if (observer == null)
            {
                return;
            }

            displayAreaChangeObservers.Remove(observer);
        }
        #endregion
    }
}
