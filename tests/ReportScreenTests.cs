/*
 * Drives Program.OpenScreen just as the command line would, shows the form it returns, and reads
 * the rendered report text back from the named viewer control to check which sections and rows
 * appear. Other tests call Program.Main to check the exit code for arguments it cannot read, or
 * build the patient DataSet directly to check which patient its rows belong to. The assembly
 * attribute runs the tests one at a time, since OpenScreen sets the static VbecsBaseForm.ThisUser
 * and VbecsDatabase keeps the tables it reads in a static field.
 */
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using gov.va.med.vbecs.BOL;
using gov.va.med.vbecs.GUI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace gov.va.med.vbecs.Tests
{
    /// <summary>
    /// The report screens as the start opens them, on the sample database, read back from the viewer
    /// </summary>
    public class ReportScreenTests
    {
        /// <summary>
        /// These GUIDs are expected to match rows in VbecsDatabase.xml, and UnknownGuid to match
        /// none.
        /// </summary>
        private const string FirstPatient = "10000000-0000-0000-0000-000000000001";
        private const string FirstUnit = "20000000-0000-0000-0000-000000000001";
        private const string UnknownGuid = "99999999-9999-9999-9999-999999999999";

        /// <summary>
        /// OpenScreen returns null for arguments it cannot read, so Show would throw here; the
        /// tests that expect a refusal go through Program.Main instead.
        /// </summary>
        private static Form Open(params string[] args)
        {
            Form screen = Program.OpenScreen(args);
            screen.Show();
            return screen;
        }

        private static Control Find(Form screen, string name)
        {
            // Find searches child controls recursively, and Single throws unless exactly one
            // control has the name, so a renamed or duplicated control fails the test here.
            return screen.Controls.Find(name, true).Single();
        }

        private static string Report(Form screen, string viewer)
        {
            // The viewer's first child control holds the rendered text, including the viewer's own
            // error message when no data source was supplied.
            return Find(screen, viewer).Controls[0].Text;
        }

        [Fact]
        public void PatientHistory_ShowsTheChosenSectionsAndExceptions_AndNotTheOthers()
        {
            // Naming just these two Include properties makes IncludeSections set every other
            // Include property to false, so text from the other sections must be absent.
            using (Form screen = Open("PatientHistory", FirstPatient, "IncludePatientSpecimens", "IncludePatientExceptionReports"))
            {
                string report = Report(screen, "rvPatientHistoryReport");
                Assert.Contains("DOE, JOHN", report);
                Assert.Contains("SPEC-1002 | 11/20/2026 | Accepted", report);
                Assert.Contains("PatientAboRhDiscrepancy override 09", report);
                Assert.DoesNotContain("ABS | Negative", report);
                Assert.DoesNotContain("Febrile non-hemolytic", report);
                Assert.DoesNotContain("Error", report);
            }
        }

        [Fact]
        public void UnitHistory_ShowsTheIncludedSections_AndNotOneLeftOut()
        {
            // As with the patient screen, every Include property not named here is set to false,
            // so the cost text must not render.
            using (Form screen = Open("UnitHistory", FirstUnit, "IncludeStatusReport", "IncludeExceptionReport"))
            {
                string report = Report(screen, "rvBloodUnitHistoryReport");
                Assert.Contains("W000126000001", report);
                Assert.Contains("11/03/2026 | Assigned", report);
                Assert.Contains("Quarantine override 05", report);
                Assert.DoesNotContain("Unit cost", report);
                Assert.DoesNotContain("Error", report);
            }
        }

        [Fact]
        public void ExceptionReport_ShowsExceptionsFromTheStartThroughTheWholeEndDate_PreliminaryOnlyWhenItEndsToday()
        {
            // Overrides 10 and 12 appear while 09 and 13 do not, which shows that the range runs
            // from the start day through the whole of the end day.
            using (Form screen = Open("ExceptionReport", "11/10/2026", "11/12/2026"))
            {
                string report = Report(screen, "rvExceptionReport");
                Assert.Contains("PatientAntigenDiscrepancy override 10", report);
                Assert.Contains("PatientTestInactivated override 12", report);
                Assert.DoesNotContain("override 09", report);
                Assert.DoesNotContain("override 13", report);
                Assert.DoesNotContain("PRELIMINARY", report);
                Assert.True(Find(screen, "btnPrint").Enabled);
            }
            // The end date is written in MM/dd/yyyy form, which OpenScreen parses with the
            // invariant culture, and a range ending today marks the report PRELIMINARY.
            using (Form screen = Open("ExceptionReport", "11/10/2026", DateTime.Today.ToString("MM/dd/yyyy")))
                Assert.Contains("PRELIMINARY", Report(screen, "rvExceptionReport"));
        }

        [Theory]
        [InlineData("btnCancel", "PatientHistory", FirstPatient)]
        [InlineData("btnCancel", "UnitHistory", FirstUnit)]
        [InlineData("btnClose", "ExceptionReport", "11/10/2026", "11/12/2026")]
        public void CloseButton_ClosesTheScreen(string closeButton, params string[] args)
        {
            // There is no using block because clicking the close button is expected to dispose the
            // form itself.
            Form screen = Open(args);
            ((Button)Find(screen, closeButton)).PerformClick();
            Assert.True(screen.IsDisposed);
        }

        [Fact]
        public void Escape_ClosesTheUnitHistoryScreen()
        {
            Form screen = Open("UnitHistory", FirstUnit);
            Assert.Same(Find(screen, "btnCancel"), screen.CancelButton);
            // ProcessDialogKey is protected, so reflection calls it to simulate Escape, which
            // should click the CancelButton and close the form.
            typeof(Form).GetMethod("ProcessDialogKey", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(screen, new object[] { Keys.Escape });
            Assert.True(screen.IsDisposed);
        }

        [Theory]
        [InlineData("PatientHistory", "rvPatientHistoryReport", "PatientHistoryReportDataSet")]
        [InlineData("UnitHistory", "rvBloodUnitHistoryReport", "BloodUnitHistoryDataSet")]
        public void UnknownPatientOrUnit_ShowsTheViewersMessageInsteadOfAReport(string screenName, string viewer, string dataSet)
        {
            // An unknown GUID still yields a screen rather than null, and the viewer then shows
            // its missing-data-source message in place of the report.
            using (Form screen = Open(screenName, UnknownGuid))
                Assert.Equal("A data source instance has not been supplied for the data source '" + dataSet + "'.",
                    Report(screen, viewer));
        }

        [Fact]
        public void PatientReport_HoldsNoneOfAnotherPatientsRows()
        {
            // The DataSet is built without a screen: each of the 28 tables with a PatientGuid
            // column must have rows, and every one of those rows must carry the first patient's
            // GUID.
            DataSet report = new PatientRecordReport(new Guid(FirstPatient)).GetPatientRecordReport();
            DataTable[] tables = report.Tables.Cast<DataTable>().Where(table => table.Columns.Contains("PatientGuid")).ToArray();
            Assert.Equal(28, tables.Length);
            Assert.All(tables, table => Assert.NotEmpty(table.Rows));
            Assert.All(tables.SelectMany(table => table.Rows.Cast<DataRow>()),
                row => Assert.Equal(new Guid(FirstPatient), row["PatientGuid"]));
        }

        [Theory]
        [InlineData("UnitReport", FirstUnit)]
        [InlineData("PatientHistory", "DOE, JOHN")]
        [InlineData("UnitHistory", FirstUnit, "IncludeEverything")]
        public void Start_RefusesArgumentsItCannotRead(params string[] args)
        {
            // Each case makes OpenScreen return null, so Main prints the usage line and returns 2:
            // an unknown screen name, an id that is not a GUID, or an Include name the report
            // lacks.
            Assert.Equal(2, Program.Main(args));
        }
    }
}
