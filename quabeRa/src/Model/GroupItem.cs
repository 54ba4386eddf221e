using System.Collections.Generic;

namespace quabeRa.Model
{
    /// <summary>
    /// Represents the Generic Display Group Item
    /// </summary>
    public class GroupItem<T>
    {
        /// <summary>
        /// Gets or sets the Name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the IsExpended
        /// </summary>
        public bool IsExpended { get; set; }

        /// <summary>
        /// Gets or sets the Grouped Items.
        /// </summary>
        /// <value>
        /// The Summary -> Grouped Items.
        /// </value>
        public List<T> ChildItems { get; set; }
    }
}
