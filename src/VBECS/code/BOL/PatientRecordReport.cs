/*
 * Gathers the data and criteria of one patient's history report, all selected by a PatientGuid
 * filter built in the constructor. GetPatientRecordReport returns a ReportSections table, then
 * nine section tables and nineteen exception tables. The Include flags only fill ReportSections
 * columns and the criteria text; they choose no tables. ReportSections takes its rows from the
 * Patient table, so it is filled after the section tables are read.
 */
using System;
using System.Data;
using System.Reflection;
using gov.va.med.vbecs.Common;
using gov.va.med.vbecs.DAL;

namespace gov.va.med.vbecs.BOL
{
    /// <summary>
    /// The Patient History Report: a patient's records, in the sections chosen
    /// </summary>
    public class PatientRecordReport
    {
        /// <summary>
        /// Patient must stay in this list, because ReportSections takes its name and id rows from
        /// report.Tables["Patient"], which is null without it.
        /// </summary>
        private static readonly string[] SectionTables =
        {
            "Patient", "PatientAboRh", "PatientSpecimen", "SpecimenTest", "OrderedUnit", "PatientTransfusion",
            "PatientTransfusionReaction", "PatientTransfusionRequirement", "PatientSpecialInstruction"
        };

        /// <summary>
        /// Each member's name is used both as the table name and as the ExceptionType matched, so
        /// it must equal the stored type string, e.g. ExceptionQC.
        /// </summary>
        private static readonly ExceptionReportType[] Exceptions =
        {
            ExceptionReportType.ExceptionPatientAboRh, ExceptionReportType.ExceptionPatientAboRhDiscrepancy,
            ExceptionReportType.ExceptionPatientAntigenDiscrepancy, ExceptionReportType.ExceptionPatientTest,
            ExceptionReportType.ExceptionPatientTestInactivated, ExceptionReportType.ExceptionQCNotPerformed,
            ExceptionReportType.ExceptionQC, ExceptionReportType.ExceptionReflexTest, ExceptionReportType.ExceptionSpecimen,
            ExceptionReportType.ExceptionUnitSelection, ExceptionReportType.ExceptionTrwSpecimen,
            ExceptionReportType.ExceptionTransfusionReactionWorkup, ExceptionReportType.ExceptionCautionTagBTRFPrinting,
            ExceptionReportType.ExceptionReturnIssuedUnit, ExceptionReportType.ExceptionTransfusion,
            ExceptionReportType.ExceptionUnitIssue, ExceptionReportType.ExceptionEmergencyIssueOrder,
            ExceptionReportType.ExceptionUnitERIssuedTestingProblem, ExceptionReportType.ExceptionPatientRestriction
        };

        private readonly string _filter;

        public PatientRecordReport(Guid patientGuid)
        {
            this._filter = "PatientGuid = '" + patientGuid + "'";
        }

        /// <summary>
        /// Reflection turns each Include property into a bool column of ReportSections with the
        /// same name and a section in the criteria text, so renaming a property renames that
        /// column.
        /// </summary>
        public bool IncludePatientDemographics { get; set; }
        public bool IncludePatientSpecimens { get; set; }
        public bool IncludePatientTesting { get; set; }
        public bool IncludePatientUnitAssignments { get; set; }
        public bool IncludePatientTransfusions { get; set; }
        public bool IncludePatientTransfusionReactions { get; set; }
        public bool IncludePatientTransfusionRequirements { get; set; }
        public bool IncludePatientSpecialInstructions { get; set; }
        public bool IncludePatientExceptionReports { get; set; }

        /// <summary>
        /// The patient and the sections included
        /// </summary>
        public string ReportCriteria
        {
            get
            {
                DataTable patient = VbecsDatabase.GetTable("Patient", this._filter);
                // An unknown patient shows the filter text in place of name and id. Otherwise the
                // text reads e.g. "Patient: NAME (ID); Sections: Patient Demographics, …".
                string name = patient.Rows.Count == 0 ? this._filter
                    : patient.Rows[0]["PatientName"] + " (" + patient.Rows[0]["PatientId"] + ")";
                return "Patient: " + name + "; " + VbecsReport.IncludedSections(this);
            }
        }

        /// <summary>
        /// ReportSections (the patient and the sections included; no row for an unknown patient),
        /// the patient's section tables and exception tables
        /// </summary>
        public DataSet GetPatientRecordReport()
        {
            DataSet report = new DataSet();
            DataTable sections = report.Tables.Add("ReportSections");
            sections.Columns.Add("PatientName");
            sections.Columns.Add("PatientId");
            // The columns here and the values set below come from the same Sections call, so they
            // line up by property name.
            foreach (PropertyInfo section in VbecsReport.Sections(this))
                sections.Columns.Add(section.Name, typeof(bool));

            foreach (string table in SectionTables)
                report.Tables.Add(VbecsDatabase.GetTable(table, this._filter));
            // ReportSections gets one row per matching Patient row, and none for an unknown
            // patient.
            foreach (DataRow patient in report.Tables["Patient"].Rows)
            {
                // Rows.Add fills only the first two columns; the bool columns stay DBNull until
                // the loop below sets them.
                DataRow row = sections.Rows.Add(patient["PatientName"], patient["PatientId"]);
                foreach (PropertyInfo section in VbecsReport.Sections(this))
                    row[section.Name] = section.GetValue(this, null);
            }
            foreach (ExceptionReportType exception in Exceptions)
                report.Tables.Add(ExceptionReport.GetExceptions(exception.ToString(), exception.ToString(), this._filter));
            return report;
        }
    }
}
