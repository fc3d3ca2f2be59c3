using System;

namespace gov.va.med.vbecs.BOL
{
    public static class VBECSDateTime
    {
        /// <summary>
        /// Now, for the division
        /// </summary>
        public static DateTime GetDivisionCurrentDateTime()
        {
            return DateTime.Now;
        }
    }
}
