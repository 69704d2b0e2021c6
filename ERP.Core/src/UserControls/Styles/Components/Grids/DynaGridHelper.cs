/*
 * Keeps a MongoDB client, database and template collection in static fields that the whole process
 * shares, and declares a column shape made of a name, its translated text and a starting width.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using Line = System.Windows.Shapes.Line;
using DataGridCell = System.Windows.Controls.DataGridCell;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using MongoDB.Driver;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Bson;

namespace ERP.Core.UserControls.Styles.Components.Grids
{
    /// <summary>
    /// Defines the <see cref="DynaGridDatabaseManager" />.
    /// </summary>
    static class DynaGridDatabaseManager
    {
        /// <summary>
        /// Private, like db, so other code reaches the stored templates only through collection.
        /// </summary>
        static MongoClient client;
        static IMongoDatabase db;
        /// <summary>
        /// Public and static, so a value assigned here is seen by every caller.
        /// </summary>
        public static IMongoCollection<DynaGridTemplateDocument> collection;
    }

    /// <summary>
    /// Defines the <see cref="IDynaGridColumn" />.
    /// </summary>
    interface IDynaGridColumn
    {
        string Name { get; set; }
        string Translated { get; set; }
        double InitialWidth { get; set; }
    }
}
