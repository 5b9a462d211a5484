using System.Collections.Generic;
using Ace.Layout.DisplayAreas.Management.Hierarchy;

namespace Ace.Layout.DisplayAreas
{
    /// <summary>
    /// Keeps the display area states by name, and their tree in step with them.
    /// </summary>
    public class DisplayAreasProxy : IDisplayAreasProxy
    {
        public const string NAME = "DisplayAreasProxy";

        /// <summary>
        /// Name of the tree's root, under which areas without a known parent go.
        /// </summary>
        private const string ROOT_DISPLAY_AREA_NAME = "root";

        private readonly Dictionary<string, DisplayAreaState> displayAreaStates = new Dictionary<string, DisplayAreaState>();
        private readonly DisplayAreaTree displayAreaTree = DisplayAreaTreeBuilder.CreateFromArray(ROOT_DISPLAY_AREA_NAME, null);

        public DisplayAreaTree DisplayAreaTree
        {
            get { return displayAreaTree; }
        }

        public DisplayAreaState[] DisplayAreas
        {
            get { return new List<DisplayAreaState>(displayAreaStates.Values).ToArray(); }
        }

        /// <summary>
        /// Stores a valid state: merged into the stored state of that name, else added to the states and the tree.
        /// </summary>
        /// <param name="displayAreaState">The state to store.</param>
        public void SetDisplayAreaState(DisplayAreaState displayAreaState)
        {
            if (!DisplayAreaUtils.IsDisplayAreaValid(displayAreaState))
            {
                return;
            }

            DisplayAreaState existingDisplayAreaState = GetDisplayAreaState(displayAreaState.AreaName);
            displayAreaStates[displayAreaState.AreaName] = DisplayAreaUtils.UpdateExistingDisplayArea(existingDisplayAreaState, displayAreaState);
            if (existingDisplayAreaState == null)
            {
                displayAreaTree.Add(displayAreaState);
            }
        }

        /// <summary>
        /// Removes the display area, and the areas under it, from the states and the tree.
        /// </summary>
        /// <param name="displayAreaName">Name of the display area.</param>
        public void RemoveDisplayAreaState(string displayAreaName)
        {
            string[] displayAreaNames = displayAreaTree.FindChildDisplayAreas(displayAreaName);
            for (int i = 0, iMax = ArrayUtils.GetLength(displayAreaNames); i < iMax; i++)
            {
                displayAreaStates.Remove(displayAreaNames[i]);
            }

            displayAreaTree.Remove(displayAreaName);
        }

        public DisplayAreaState GetDisplayAreaState(string displayAreaName)
        {
            return ContainsDisplayArea(displayAreaName) ? displayAreaStates[displayAreaName] : null;
        }

        public bool ContainsDisplayArea(string displayAreaName)
        {
            return !string.IsNullOrEmpty(displayAreaName) && displayAreaStates.ContainsKey(displayAreaName);
        }

        /// <summary>
        /// Marks the stored display area as awaiting content, without telling anyone.
        /// </summary>
        /// <param name="displayAreaName">Name of the display area.</param>
        public void DeactivateDisplayAreaWithoutNotification(string displayAreaName)
        {
            SetAwaitingContent(displayAreaName, true);
        }

        /// <summary>
        /// Marks the stored display area as no longer awaiting content, without telling anyone.
        /// </summary>
        /// <param name="displayAreaName">Name of the display area.</param>
        public void ActivateDisplayAreaWithoutNotification(string displayAreaName)
        {
            SetAwaitingContent(displayAreaName, false);
        }

        private void SetAwaitingContent(string displayAreaName, bool awaitingContent)
        {
            DisplayAreaState displayAreaState = GetDisplayAreaState(displayAreaName);
            if (displayAreaState != null)
            {
                displayAreaState.AwaitingContent = awaitingContent;
            }
        }
    }
}
