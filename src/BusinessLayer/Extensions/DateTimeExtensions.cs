using System;

namespace PrilaDex.FK.Api.BusinessLayer.Extensions
{
    /// <summary>
    /// Date helpers.
    /// </summary>
    public static class DateTimeExtensions
    {
        /// <summary>
        /// The day of the date, at midnight.
        /// </summary>
        public static DateTime ToDateWithoutTime(this DateTime date)
        {
            return date.Date;
        }
    }
}
