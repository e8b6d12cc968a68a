// Stand-in for the maker's shared framework (PrilaDex.Common.Tools): the text of an exception for
// a log entry.
using System;
using System.Text;

namespace PrilaDex.Common.Tools
{
    public static class ExceptionExtensions
    {
        /// <summary>The messages of the exception and its inner exceptions, cut to maxLength characters.</summary>
        public static string GetMessage(this Exception exception, int maxLength)
        {
            var text = new StringBuilder();
            for (var current = exception; current != null; current = current.InnerException)
            {
                if (text.Length > 0)
                {
                    text.Append(" ");
                }
                text.Append(current.Message);
            }
            return text.Length > maxLength ? text.ToString(0, maxLength) : text.ToString();
        }

        /// <summary>The messages of the exception and its inner exceptions, cut to maxLength characters when it is given.</summary>
        public static string GetAllMessages(this Exception exception, int maxLength = int.MaxValue)
        {
            return exception.GetMessage(maxLength);
        }
    }
}
