using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using gov.va.med.vbecs.BOL;

namespace gov.va.med.vbecs.GUI
{
    /// <summary>
    /// The start: opens the report screen named on the command line, in place of VBECS's report selection screens
    /// </summary>
    public static class Program
    {
        private const string Usage = "usage: VBECS.exe PatientHistory <patient guid> [IncludePatient... ...]" +
                                     " | UnitHistory <blood unit guid> [Include...Report ...]" +
                                     " | ExceptionReport <start date> <end date>";

        [STAThread]
        public static int Main(string[] args)
        {
            Application.EnableVisualStyles();
            Form screen = OpenScreen(args);
            if (screen == null)
            {
                Console.Error.WriteLine(Usage);
                return 2;
            }
            Application.Run(screen);
            return 0;
        }

        /// <summary>
        /// Logs the user on and builds the screen that the arguments name; null when they cannot be read
        /// </summary>
        public static Form OpenScreen(string[] args)
        {
            VbecsBaseForm.ThisUser = new VbecsUser(Environment.UserName);

            Guid guid;
            DateTime startDate, endDate;
            if (args.Length >= 2 && args[0] == "PatientHistory" && Guid.TryParse(args[1], out guid))
            {
                PatientRecordReport report = new PatientRecordReport(guid);
                return IncludeSections(report, args) ? new FrmPatientRecordReport(report) : null;
            }
            if (args.Length >= 2 && args[0] == "UnitHistory" && Guid.TryParse(args[1], out guid))
            {
                BloodUnitReport report = new BloodUnitReport(guid);
                return IncludeSections(report, args) ? new FrmUnitDataReport(report) : null;
            }
            if (args.Length == 3 && args[0] == "ExceptionReport" &&
                DateTime.TryParse(args[1], CultureInfo.InvariantCulture, DateTimeStyles.None, out startDate) &&
                DateTime.TryParse(args[2], CultureInfo.InvariantCulture, DateTimeStyles.None, out endDate))
                return new FrmExceptionReport(startDate, endDate, ExceptionReport.GetExceptionReports(startDate, endDate));
            return null;
        }

        /// <summary>
        /// Sets the report's Include... properties named after the guid, or all of them when none is named;
        /// false when a name is not one of them
        /// </summary>
        private static bool IncludeSections(object report, string[] args)
        {
            for (int i = 2; i < args.Length; i++)
                if (!VbecsReport.Sections(report).Any(section => section.Name == args[i]))
                    return false;
            foreach (PropertyInfo section in VbecsReport.Sections(report))
                section.SetValue(report, args.Length == 2 || Array.IndexOf(args, section.Name, 2) >= 0, null);
            return true;
        }
    }
}
