// Stand-in for the Crystal Reports engine's report definitions (not on NuGet): parameters, sections and report objects held by a report document.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CrystalDecisions.Shared;

namespace CrystalDecisions.CrystalReports.Engine
{
    /// <summary>
    /// Holds a report's parameter definitions, sections and report objects as plain lists.
    /// Parameters are looked up by name, ignoring case, and GetOrAdd adds a parameter the first
    /// time its name is used. The engine's Tables reads through to the report application server's
    /// database and builds a new name-only Table on each index.
    /// </summary>
    public class DataDefinition
    {
        public ParameterFieldDefinitions ParameterFields { get; } = new ParameterFieldDefinitions();
    }

    public class ParameterFieldDefinition : IParameterField
    {
        public ParameterFieldDefinition(string name)
        {
            Name = name;
        }

        public string Name { get; }

        /// <summary>The value last set for the parameter.</summary>
        public object CurrentValue { get; set; }
    }

    public class ParameterFieldDefinitions : IEnumerable
    {
        private readonly List<ParameterFieldDefinition> _fields = new List<ParameterFieldDefinition>();

        public int Count => _fields.Count;

        public ParameterFieldDefinition this[int index] => _fields[index];

        public ParameterFieldDefinition this[string name] => _fields.FirstOrDefault(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));

        internal ParameterFieldDefinition GetOrAdd(string name)
        {
            var field = this[name];
            if (field == null)
            {
                field = new ParameterFieldDefinition(name);
                _fields.Add(field);
            }
            return field;
        }

        public IEnumerator GetEnumerator() => _fields.GetEnumerator();
    }

    public class ReportDefinition
    {
        public Sections Sections { get; } = new Sections();

        public ReportObjects ReportObjects { get; } = new ReportObjects();
    }

    public class Section
    {
        public string Name { get; set; }
    }

    public class Sections : List<Section>
    {
    }

    public class ReportObject
    {
        public string Name { get; set; }
    }

    public class ReportObjects : List<ReportObject>
    {
    }

    /// <summary>The tables of a report, as the engine sees them.</summary>
    public class Database
    {
        internal Database(ReportAppServer.DataDefModel.Database source)
        {
            Tables = new Tables(source);
        }

        public Tables Tables { get; }
    }

    public class Table
    {
        internal Table(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public class Tables : IEnumerable
    {
        private readonly ReportAppServer.DataDefModel.Database _source;

        internal Tables(ReportAppServer.DataDefModel.Database source)
        {
            _source = source;
        }

        public int Count => _source.Tables.Count;

        public Table this[int index] => new Table(_source.Tables[index].Name);

        public IEnumerator GetEnumerator() => Enumerable.Range(0, Count).Select(i => this[i]).GetEnumerator();
    }
}

namespace CrystalDecisions.Shared
{
    public interface IParameterField
    {
        string Name { get; }
    }
}
