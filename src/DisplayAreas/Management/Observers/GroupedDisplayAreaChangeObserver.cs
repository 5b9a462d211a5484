using System;
using System.Collections.Generic;

namespace Ace.Layout.DisplayAreas.Management.Observers
{
    /// <summary>
    /// Monitors display area updates and determines if all expected display areas have been updated.
    /// </summary>
    public class GroupedDisplayAreaChangeObserver : IDisplayAreaChangeObserver
    {
        /// <summary>
        /// Called OnAllDisplayAreasUpdated.
        /// </summary>
        public Action<string[]> OnAllDisplayAreasUpdated
        {
            get { return onAllDisplayAreasUpdated; }
            set { onAllDisplayAreasUpdated = value; }
        }

        private readonly IDisplayAreasProxy displayAreaProxy;
        private readonly Dictionary<string, ExpectedDisplayAreaState> expectedChangedDisplayAreaStates;
        private readonly List<string> changedDisplayAreaStatesNames;
        private Action<string[]> onAllDisplayAreasUpdated;

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="GroupedDisplayAreaChangeObserver"/> class.
        /// </summary>
        /// <param name="displayAreaProxy">The display area proxy.</param>
        public GroupedDisplayAreaChangeObserver(IDisplayAreasProxy displayAreaProxy)
        {
            this.displayAreaProxy = displayAreaProxy;
            expectedChangedDisplayAreaStates = new Dictionary<string, ExpectedDisplayAreaState>();
            changedDisplayAreaStatesNames = new List<string>();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Registers the displayArea expected to change.
        /// </summary>
        /// <param name="expectedDisplayAreaState">Expected display area state.</param>
        public void RegisterDisplayArea(ExpectedDisplayAreaState expectedDisplayAreaState)
        {
            // Registering the same area name again replaces the earlier expectation instead of
            // adding a second one.
            if (expectedDisplayAreaState == null || string.IsNullOrEmpty(expectedDisplayAreaState.AreaName))
            {
                return;
            }

            expectedChangedDisplayAreaStates[expectedDisplayAreaState.AreaName] = expectedDisplayAreaState;
        }

        #endregion

        #region IDisplayAreaChangeObserver Members

        /// <summary>
        /// Check if DisplayAreas have updated to the expected state(s). If all DisplayAreas have updated its display area state, then fire 
        /// OnAllDisplayAreasUpdated.
        /// </summary>
        /// <param name="displayArea">The display area to be updated</param>
        [ScriptName(PreserveName = true)]
        void IDisplayAreaChangeObserver.DisplayAreaUpdated(DisplayAreaState displayArea)
        {
            string displayAreaName = displayArea == null ? String.Empty : displayArea.AreaName;

            if (string.IsNullOrEmpty(displayAreaName) || !expectedChangedDisplayAreaStates.ContainsKey(displayAreaName))
            {
                return;
            }

            ExpectedDisplayAreaState expectedDisplayAreaState = expectedChangedDisplayAreaStates[displayAreaName];
            // An update still awaiting content, or one with a different type or variant, leaves
            // the expectation in place so a later update can satisfy it.
            if (displayArea.AwaitingContent || !expectedDisplayAreaState.MatchesStates(displayArea))
            {
                return;
            }

            // The expectation is removed once it is met, so repeated updates to the same area are
            // not counted twice.
            expectedChangedDisplayAreaStates.Remove(displayAreaName);
            AccumulateChangedDisplayAreaStateName(displayAreaName);
            FireCallbackIfAllExpectedStatesHaveChanged();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Fires callback if all display areas that were monitored have updated.
        /// </summary>
        private void FireCallbackIfAllExpectedStatesHaveChanged()
        {
            // The callback fires each time a met expectation leaves the set empty, so registering
            // more areas later can fire it again with the names gathered so far.
            if (expectedChangedDisplayAreaStates.Keys.Count > 0 || onAllDisplayAreasUpdated == null)
            {
                return;
            }

            onAllDisplayAreasUpdated(changedDisplayAreaStatesNames.ToArray());
        }

        /// <summary>
        /// Adds the display area name to a list of expected changes that have occured.
        /// </summary>
        /// <param name="displayAreaName">Display area name that has changed.</param>
        private void AccumulateChangedDisplayAreaStateName(string displayAreaName)
        {
            if (string.IsNullOrEmpty(displayAreaName) || changedDisplayAreaStatesNames.Contains(displayAreaName))
            {
                return;
            }

            changedDisplayAreaStatesNames.Add(displayAreaName);
        }

        #endregion
    }
}
