/*
 * Formats a date as MM/dd/yyyy with the invariant culture and drops the time, so the slashes stay
 * slashes under any user culture.
 */
using System;
using System.Globalization;

namespace gov.va.med.vbecs.Common
{
    public static class VBECSDateTime
    {
        /// <summary>
        /// The date as MM/dd/yyyy
        /// </summary>
        public static string FormatDateString(DateTime date)
        {
            return date.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
        }
    }
}
