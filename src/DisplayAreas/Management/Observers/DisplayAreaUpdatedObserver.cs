using System;
using System.Collections.Generic;

namespace Ace.Layout.DisplayAreas.Management.Observers
{
    /// <summary>
    /// Class that fires an Action after DisplayAreaState for a list of display areas has been received.
    /// </summary>
    public class DisplayAreaUpdatedObserver : IDisplayAreaChangeObserver
    {
        /// <summary>
        /// Called when a registered display area is updated.
        /// </summary>
        public Action<DisplayAreaState> OnDisplayAreaUpdated
        {
            get { return onDisplayAreaUpdated; }
            set { onDisplayAreaUpdated = value; }
        }

        private Action<DisplayAreaState> onDisplayAreaUpdated;

        /// <summary>
        /// List of display area names.
        /// </summary>
        private readonly List<string> displayAreaNames = new List<string>();

        #region Public Methods

        /// <summary>
        /// Register a display area that will trigger a call to OnDisplayAreaUpdated when this display area updates.
        /// </summary>
        /// <param name="displayAreaName">Name of the DisplayArea, used as a key for registered DisplayArea</param>
        public void RegisterDisplayArea(string displayAreaName)
        {
            // Empty and duplicate names are ignored, so the name list stays unique.
            if (string.IsNullOrEmpty(displayAreaName) || displayAreaNames.Contains(displayAreaName))
            {
                return;
            }

            displayAreaNames.Add(displayAreaName);
        }

        /// <summary>
        /// Fires DisplayAreaUpdated if a registered DisplayArea is updated.
        /// </summary>
        /// <param name="displayArea">The DisplayArea that was updated.</param>
        public void DisplayAreaUpdated(DisplayAreaState displayArea)
        {
            // A null displayArea reaches the AreaName read here; only a missing callback or an
            // unregistered name leads to an early return.
            if (onDisplayAreaUpdated == null || !displayAreaNames.Contains(displayArea.AreaName))
            {
                return;
            }

            onDisplayAreaUpdated(displayArea);
        }
        #endregion
    }
}
