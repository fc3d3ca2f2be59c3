/*
 * Collects overridden exceptions for the Exception Report screen and, through GetExceptions, for
 * the blood unit and patient history reports. GetExceptionReports turns the date range into one
 * filter. For each of the 32 types in Subreports, it reads the matching Exception rows into a
 * table inside a DataSet of its own, keyed by the type in a Hashtable. It adds an ExceptionMain
 * entry holding the total of all rows found, while the history reports call GetExceptions with
 * their own filters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using gov.va.med.vbecs.Common;
using gov.va.med.vbecs.DAL;

namespace gov.va.med.vbecs.BOL
{
    /// <summary>
    /// The Exception Report: the exceptions overridden in a date range, by type
    /// </summary>
    public class ExceptionReport
    {
        /// <summary>
        /// Each type of exception and the subreport that shows it
        /// </summary>
        private static readonly Dictionary<ExceptionReportType, string> Subreports = new Dictionary<ExceptionReportType, string>
        {
            { ExceptionReportType.Qc, "ExceptionQC" },
            { ExceptionReportType.QcInactivated, "ExceptionQCInactivated" },
            { ExceptionReportType.QcNotPerformed, "ExceptionQCNotPerformed" },
            { ExceptionReportType.EmergencyIssueOrder, "ExceptionEmergencyIssueOrder" },
            { ExceptionReportType.Quarantine, "ExceptionQuarantine" },
            { ExceptionReportType.ReflexTest, "ExceptionReflexTest" },
            { ExceptionReportType.Specimen, "ExceptionSpecimen" },
            { ExceptionReportType.PatientAboRh, "ExceptionPatientAboRh" },
            { ExceptionReportType.PatientAboRhDiscrepancy, "ExceptionPatientAboRhDiscrepancy" },
            { ExceptionReportType.PatientAntigenDiscrepancy, "ExceptionPatientAntigenDiscrepancy" },
            { ExceptionReportType.PatientTest, "ExceptionPatientTest" },
            { ExceptionReportType.PatientTestInactivated, "ExceptionPatientTestInactivated" },
            { ExceptionReportType.UnitAboRh, "ExceptionUnitAboRh" },
            { ExceptionReportType.UnitModification, "ExceptionUnitModification" },
            { ExceptionReportType.UnitSelection, "ExceptionUnitSelection" },
            { ExceptionReportType.UnitMismatch, "ExceptionLabelMismatch" },
            { ExceptionReportType.CautionTagBTRFPrinting, "ExceptionCautionTagBTRFPrinting" },
            { ExceptionReportType.TrwSpecimen, "ExceptionTrwSpecimen" },
            { ExceptionReportType.TransfusionReactionWorkup, "ExceptionTransfusionReactionWorkup" },
            { ExceptionReportType.AntigenTest, "ExceptionAntigenTest" },
            { ExceptionReportType.UnitTest, "ExceptionUnitTest" },
            { ExceptionReportType.ReturnIssuedUnit, "ExceptionReturnIssuedUnit" },
            { ExceptionReportType.Transfusion, "ExceptionTransfusion" },
            { ExceptionReportType.UnitSupply, "ExceptionUnitSupply" },
            { ExceptionReportType.ExpiredUnit, "ExceptionExpiredUnit" },
            { ExceptionReportType.UnitIssue, "ExceptionUnitIssue" },
            { ExceptionReportType.PatientRestriction, "ExceptionPatientRestriction" },
            { ExceptionReportType.UnitErIssuedTestingProblem, "ExceptionUnitERIssuedTestingProblem" },
            { ExceptionReportType.ExpireOrder, "ExceptionExpiredOrder" },
            { ExceptionReportType.RemoveFinalUnitStatus, "ExceptionRemoveFinalUnitStatus" },
            { ExceptionReportType.InconclusiveCrossmatch, "ExceptionInconclusiveCrossmatch" },
            { ExceptionReportType.ElectronicTransfusion, "ExceptionElectronicTransfusion" }
        };

        /// <summary>
        /// For each type of exception a DataSet of those dated from the start date through the whole end date;
        /// under ExceptionMain, the number found
        /// </summary>
        public static Hashtable GetExceptionReports(DateTime startDate, DateTime endDate)
        {
            // Dates compare from midnight of the start day up to, but not including, midnight
            // after the end day, so an end date with a time still covers that whole day. A start
            // after the end matches nothing. The invariant culture keeps the slashes literal
            // inside the #…# date literals of DataTable expressions.
            string dates = string.Format(CultureInfo.InvariantCulture,
                "ExceptionDate >= #{0:MM/dd/yyyy}# AND ExceptionDate < #{1:MM/dd/yyyy}#", startDate.Date, endDate.Date.AddDays(1));
            Hashtable reports = new Hashtable();
            int found = 0;
            foreach (KeyValuePair<ExceptionReportType, string> subreport in Subreports)
            {
                DataSet report = new DataSet();
                // The table takes the enum member's name (e.g. Qc), while the rows matched are
                // those whose ExceptionType is the subreport name (e.g. ExceptionQC).
                report.Tables.Add(GetExceptions(subreport.Key.ToString(), subreport.Value, dates));
                found += report.Tables[0].Rows.Count;
                // Keys are the boxed enum values, so callers must look up with an
                // ExceptionReportType, not with a name string.
                reports[subreport.Key] = report;
            }
            // The total goes into an untyped column added by name, which holds strings, so the
            // screen receives the count as text.
            reports[ExceptionReportType.ExceptionMain] = VbecsReport.OneRow("ExceptionMain", new[] { "ExceptionCount" }, found);
            return reports;
        }

        /// <summary>
        /// The exceptions of one type that match the filter, in a table named tableName
        /// </summary>
        internal static DataTable GetExceptions(string tableName, string exceptionType, string filter)
        {
            // The type test is ANDed in front of the caller's filter, so that filter must use
            // columns of the Exception table: ExceptionDate here, and BloodUnitGuid or PatientGuid
            // from the history reports.
            DataTable exceptions = VbecsDatabase.GetTable("Exception", "ExceptionType = '" + exceptionType + "' AND " + filter);
            exceptions.TableName = tableName;
            return exceptions;
        }
    }
}
