using System;

namespace Ace.Layout.DisplayAreas
{
    /// <summary>
    /// Class for handling DisplayArea functions that deals with DisplayAreaState's data arrays.
    /// </summary>
    public static class DisplayAreaUtils
    {
        #region Convenience Methods

        /// <summary>
        /// Determines if the given DisplayAreaState is valid.
        /// </summary>
        /// <param name="displayAreaState">The DisplayAreaState to check.</param>
        /// <returns><code>True</code> Given DisplayAreaState is valid, <code>False</code> Given DisplayAreaState is not valid.</returns>
        public static bool IsDisplayAreaValid(DisplayAreaState displayAreaState)
        {
            return displayAreaState != null &&
                displayAreaState.WidgetContainerKey != null &&
                !String.IsNullOrEmpty(displayAreaState.AreaName);
        }

        /// <summary>
        /// Updates the existing DisplayArea state with the new state information.
        /// </summary>
        /// <returns>The updated DisplayAreaState.</returns>
        public static DisplayAreaState UpdateExistingDisplayArea(DisplayAreaState existingDisplayAreaState, DisplayAreaState newDisplayAreaState)
        {
            // A null existing state is replaced by the new state as a whole, so the caller gets
            // back the very object it passed in.
            if (existingDisplayAreaState == null)
            {
                return newDisplayAreaState;
            }

            // The origin step may hand back a fresh state that keeps only the area name and the
            // new container key; the fields below are then copied onto that fresh state, and any
            // other field of the old state is left behind.
            existingDisplayAreaState = UpdateOriginDataIfValid(existingDisplayAreaState, newDisplayAreaState);
            existingDisplayAreaState.WidgetType = newDisplayAreaState.WidgetType;
            existingDisplayAreaState.WidgetVariant = newDisplayAreaState.WidgetVariant;
            existingDisplayAreaState.PersistWidgets = newDisplayAreaState.PersistWidgets;
            existingDisplayAreaState.DisplayAreaType = newDisplayAreaState.DisplayAreaType;
            existingDisplayAreaState.ActionProperties = newDisplayAreaState.ActionProperties;

            return existingDisplayAreaState;
        }

        /// <summary>
        /// Decorates a given display area name for widget / display area state store to be unique.
        /// </summary>
        /// <param name="displayAreaName">The display area name to decorate.</param>
        /// <param name="uniqueId">Unique id to append to display area name.</param>
        /// <returns>Returns decorated display area name.</returns>
        public static string DecorateDisplayAreaNameWithUniqueId(string displayAreaName, string uniqueId)
        {
            // Example: area "main" with id "7" becomes "main" + UNIQUE_ID_DECORATOR + "7". A null
            // name or id is treated as empty by string concatenation.
            return displayAreaName + Strings.UNIQUE_ID_DECORATOR + uniqueId;
        }

        #endregion

        #region Private Methods

        private static DisplayAreaState UpdateOriginDataIfValid(DisplayAreaState existingDisplayAreaState, DisplayAreaState newDisplayAreaState)
        {
            string currentOrigin = existingDisplayAreaState.WidgetContainerKey;
            string newOrigin = newDisplayAreaState.WidgetContainerKey;
            // A null or empty new key leaves the origin as it is. Any other new key replaces it,
            // and that makes a new state object instead of changing the old one.
            if (currentOrigin == newOrigin || String.IsNullOrEmpty(newOrigin))
            {
                return existingDisplayAreaState;
            }

            return new DisplayAreaState(existingDisplayAreaState.AreaName, newOrigin);
        }

        #endregion
    }
}
