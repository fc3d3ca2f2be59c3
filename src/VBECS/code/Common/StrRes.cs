/*
 * Fixed strings for the report screens: the help topic file of each screen, grouped by use case,
 * and the tool tip of the print button. Each is a method returning a literal, so callers call it
 * rather than read a field.
 */
namespace gov.va.med.vbecs.Common
{
    /// <summary>
    /// String resources: help topics and tool tips of the report screens
    /// </summary>
    public static class StrRes
    {
        public static class HelpFiles
        {
            public static class UC101
            {
                public static string FrmPatientRecordReport() { return "Patient_History_Report.htm"; }
            }

            public static class UC085
            {
                public static string FrmUnitDataReport() { return "Unit_History_Report.htm"; }
            }

            public static class UC082
            {
                public static string FrmExceptionReport() { return "Exception_Report.htm"; }
            }
        }

        public static class Tooltips
        {
            public static class Common
            {
                public static string Print() { return "Click to print the report"; }
            }
        }
    }
}
