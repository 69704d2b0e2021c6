/*
 * Turns an object's string form, which must be JSON, into a tree of named nodes under a node named
 * "Root". CreateTree parses the text, ToObject converts it into dictionaries, ArrayLists and plain
 * values, and BuildTree walks that result recursively. BuildTree adds one child per object
 * property or array element. Each node's Value is a short summary from GetValueAsString.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;


namespace ERP.Core.Components
{
    public class TreeNode
    {
        public string Name { get; set; }
        public string Value { get; set; }
        public List<TreeNode> Children { get; set; } = new List<TreeNode>();

        public static TreeNode CreateTree(object obj)
        {
            var json = obj.ToString();
            Dictionary<string, object> dict;
            using (var document = JsonDocument.Parse(json))
            {
                // The conversion runs inside the using block because JsonElement values cannot be
                // read once the document is disposed. The root must be a JSON object, or this cast
                // fails.
                dict = (Dictionary<string, object>)ToObject(document.RootElement);
            }
            TreeNode tree = new TreeNode();
            tree.Name = "Root";
            BuildTree(dict, tree);
            return tree;
        }

        /// <summary>
        /// Only key-value pairs, lists and dictionaries produce children. Scalar values end the
        /// recursion with no branch taken.
        /// </summary>
        private static void BuildTree(object item, TreeNode node)
        {
            if (item is KeyValuePair<string, object>)
            {
                var kvp = (KeyValuePair<string, object>)item;
                var child = new TreeNode();
                child.Name = kvp.Key;
                child.Value = GetValueAsString(kvp.Value);
                node.Children.Add(child);
                BuildTree(kvp.Value, child);
            }
            else if (item is IList)
            {
                var arrayList = (IList)item;
                int i = 0;
                foreach (var val in arrayList)
                {
                    var child = new TreeNode();
                    // Array elements are named by position, so a three-item array gives "[0]",
                    // "[1]" and "[2]".
                    child.Name = $"[{i}]";
                    child.Value = GetValueAsString(val);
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
                    // An object's properties become children of the current node directly, with no
                    // extra node for the object itself.
                    BuildTree(kvp, node);
                }
            }
        }

        /// <summary>
        /// Reads a JSON element into dictionaries (objects), ArrayLists (arrays) and plain values.
        /// </summary>
        private static object ToObject(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    return element.EnumerateObject().ToDictionary(p => p.Name, p => ToObject(p.Value));
                case JsonValueKind.Array:
                    return new ArrayList(element.EnumerateArray().Select(ToObject).ToList());
                case JsonValueKind.String:
                    return element.GetString();
                case JsonValueKind.Number:
                    // Numbers take the narrowest type that fits: 5 becomes int, 3000000000 becomes
                    // long, and 1.5 becomes decimal.
                    if (element.TryGetInt32(out var intValue))
                    {
                        return intValue;
                    }
                    return element.TryGetInt64(out var longValue) ? (object)longValue : element.GetDecimal();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }

        private static string GetValueAsString(object value)
        {
            if (value == null)
            {
                return "null";
            }

            Type type = value.GetType();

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
