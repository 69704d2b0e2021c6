using System.Collections.Generic;

namespace ERP.Domain.Helpers
{
    /// <summary>
    /// The log of one run (a division undone...): a description of what it worked on and its
    /// lines in the order they were written, each marked with its level.
    /// </summary>
    public class Logger
    {
        private readonly List<string> _lines = new List<string>();
        private string _description;

        public void SetDescription(string description) => _description = description;

        public string GetInfo() => _description;

        public void LogInfo(string message) => _lines.Add("Info: " + message);

        public void LogWarning(string message) => _lines.Add("Warning: " + message);

        public void LogError(string message) => _lines.Add("Error: " + message);

        public List<string> GetAllLogs() => new List<string>(_lines);
    }
}
