using System;
using System.Collections.Generic;

namespace ERP.Domain.Utilities
{
    public static class ExceptionExtensions
    {
        /// <summary>
        /// The messages of the exception and of each inner exception, one a line.
        /// </summary>
        public static string GetaAllMessagesString(this Exception exception)
        {
            var messages = new List<string>();
            for (var current = exception; current != null; current = current.InnerException)
                messages.Add(current.Message);
            return string.Join(Environment.NewLine, messages);
        }
    }
}
