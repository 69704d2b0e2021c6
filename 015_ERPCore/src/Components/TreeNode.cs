using System;
using System.Collections;
using System.Collections.Generic;
using System.Web.Script.Serialization;


namespace ERP.Core.Components
{
    /// <summary>
    /// Flattens JSON into a tree of name/value nodes; containers get a placeholder value and their
    /// contents as children.
    /// </summary>
    public class TreeNode
    {
        public string Name { get; set; }
        public string Value { get; set; }
        public List<TreeNode> Children { get; set; } = new List<TreeNode>();

        public static TreeNode CreateTree(object obj)
        {
            JavaScriptSerializer js = new JavaScriptSerializer();
            var json = obj.ToString();
            // Throws if the JSON top level is not an object, since it must deserialize to a
            // dictionary.
            var dict = js.Deserialize<Dictionary<string, object>>(json);
            TreeNode tree = new TreeNode();
            tree.Name = "Root";
            BuildTree(dict, tree);
            return tree;
        }

        /// <summary>
        /// Objects add one child per key to the given node; arrays add children named by index,
        /// e.g. "[0]", "[1]".
        /// </summary>
        private static void BuildTree(object item, TreeNode node)
        {
            if (item is KeyValuePair<string, object>)
            {
                var kvp = (KeyValuePair<string, object>)item;
                var child = new TreeNode();
                child.Name = kvp.Key;
                // Containers show a summary here, e.g. an array of three items becomes "[3]" and
                // an object becomes "{}".
                child.Value = GetValueAsString(kvp.Value);
                node.Children.Add(child);
                BuildTree(kvp.Value, child);
            }
            else if (item is ArrayList)
            {
                var arrayList = (ArrayList)item;
                int i = 0;
                foreach (var val in arrayList)
                {
                    var child = new TreeNode();
                    child.Name = $"[{i}]";
                    child.Value = "";
                    node.Children.Add(child);
                    BuildTree(val, child);
                    i++;
                }
            }
            else if (item is Dictionary<string, object>)
            {
                var dict = (Dictionary<string, object>)item;
                foreach (var kvp in dict)
                {
                    // Each pair recurses into the key/value branch, so the key becomes the child's
                    // name.
                    BuildTree(kvp, node);
                }
            }
        }

        private static string GetValueAsString(object value)
        {
            if (value == null)
            {
                return "null";
            }

            Type type = value.GetType();

            // Checked before ArrayList and generic types, because a typed array would otherwise
            // fall through to ToString.
            if (type.IsArray)
            {
                return "[]";
            }
            else if (value is ArrayList)
            {
                var arrayList = value as ArrayList;
                return $"[{arrayList.Count}]";
            }
            else if (type.IsGenericType)
            {
                return "{}";
            }
            else
            {
                return value.ToString();
            }
        }
    }
}
