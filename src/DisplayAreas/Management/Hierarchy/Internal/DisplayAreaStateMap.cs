using System.Collections.Generic;

namespace Ace.Layout.DisplayAreas.Management.Hierarchy.Internal
{
    // internal classes

    internal class DisplayAreaStateMap
    {
        private string rootDisplayAreaName;

        private Dictionary<string, List<string>> displayAreaMap;

        public DisplayAreaStateMap()
        {
            displayAreaMap = new Dictionary<string, List<string>>();
        }

        /// <summary>
        /// Creates a parent-child name relationship map from the supplied display area states.
        /// Display areas without a parent are placed under the root.
        /// </summary>
        /// <param name="rootDisplayAreaName">The root display area name.</param>
        /// <param name="displayAreaStates">Display area states to create the map from.</param>
        /// <returns>The parent-child name relationship map.</returns>
        internal static DisplayAreaStateMap Create(string rootDisplayAreaName, DisplayAreaState[] displayAreaStates)
        {
            DisplayAreaStateMap map = new DisplayAreaStateMap();
            map.SetRootDisplayAreaName(rootDisplayAreaName);
            map.AddDisplayAreas(displayAreaStates);
            return map;
        }

        /// <summary>
        /// Adds the parent display with name and its children.
        /// </summary>
        /// <param name="parentName">The parent display area name.</param>
        /// <param name="childDisplayAreaName">Child display areas of the parent.</param>
        public void AddDisplayArea(string parentName, string childDisplayAreaName)
        {
            if (!displayAreaMap.ContainsKey(parentName))
            {
                displayAreaMap[parentName] = new List<string>();
            }

            // Children are kept in the order they were added, and duplicates are not filtered.
            displayAreaMap[parentName].Add(childDisplayAreaName);
        }

        /// <summary>
        /// Gets the child display areas of the supplied parent name.
        /// </summary>
        /// <param name="parentName">Name of the parent display area.</param>
        /// <returns>List of child DisplayAreas.</returns>
        public List<string> GetChildDisplayAreaForName(string parentName)
        {
            if (string.IsNullOrEmpty(parentName) || !displayAreaMap.ContainsKey(parentName))
            {
                return null;
            }

            return displayAreaMap[parentName];
        }

        private void SetRootDisplayAreaName(string displayAreaName)
        {
            rootDisplayAreaName = displayAreaName;
        }

        private void AddDisplayAreas(DisplayAreaState[] displayAreaStates)
        {
            for (int i = 0, iMax = ArrayUtils.GetLength(displayAreaStates); i < iMax; i++)
            {
                DisplayAreaState displayAreaState = displayAreaStates[i];
                // A null parent places the area under the root. An empty parent string is kept as
                // its own key, and the builder never reaches that key.
                string parentName = displayAreaState.ParentDisplayAreaName ?? rootDisplayAreaName;
                AddDisplayArea(parentName, displayAreaState.AreaName);
            }
        }
    }
}
