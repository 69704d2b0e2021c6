using System;
using System.Collections.Generic;

namespace ERP.Lic
{
    /// <summary>
    /// Menu tree for one application; its Id holds the application Id as text.
    /// </summary>
    public class Menu
    {
        public string Id { get; set; }

        /// <summary>
        /// Starts empty so callers can add items without a null check.
        /// </summary>
        public List<MenuItem> Items {get; set;} = new List<MenuItem>();
    }

    /// <summary>
    /// A menu node; children nest through Items to any depth.
    /// </summary>
    public class MenuItem
    {
        public string Id { get; set; }
        public string Text { get; set; }
        public string Description { get; set; }
        public string Icon { get; set; }
        public string IconType { get; set; }
        public string Object { get; set; }
        public string Params { get; set; }
        /// <summary>
        /// Starts empty, so a leaf item has an empty list, never null.
        /// </summary>
        public List<MenuItem> Items { get; set; } = new List<MenuItem>();
    }

    /// <summary>
    /// Defines available images to picturize menu items.
    /// </summary>
    public enum MenuImages
    {
        /// <summary>
        /// This is the Core program.
        /// </summary>
        System = 0,
        /// <summary>
        /// Just an appropriate folder.
        /// It should be used as parent of a set of children menu items.
        /// </summary>
        Folder = 1,
        /// <summary>
        /// A general procces.
        /// </summary>
        Procces = 2,
        /// <summary>
        /// A hammer tool, that this is used to reprasent fixed tools.
        /// </summary>
        ToolHammer = 3
    }
}
