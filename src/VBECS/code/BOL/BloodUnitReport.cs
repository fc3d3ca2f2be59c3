/*
 * Gathers the data and the criteria text of one blood unit's history report. The constructor turns
 * the unit's guid into a DataTable.Select filter. GetReportCriteria and GetReportTables each hand
 * that filter to VbecsDatabase.GetTable, so every call reads the tables again. GetReportTables
 * returns the summary, the fifteen section tables and the eleven exception tables whatever the
 * Include flags say. The flags reach only the criteria text, through VbecsReport.IncludedSections.
 */
using System;
using System.Collections.Generic;
using System.Data;
using gov.va.med.vbecs.DAL;

namespace gov.va.med.vbecs.BOL
{
    /// <summary>
    /// The Blood Unit History Report: a unit's records, in the sections chosen
    /// </summary>
    public class BloodUnitReport
    {
        /// <summary>
        /// Each name must be a database table with a BloodUnitGuid column, because GetTable looks
        /// tables up by name and selects with the unit filter. The tables follow the summary in the
        /// DataSet in this order.
        /// </summary>
        private static readonly string[] SectionTables =
        {
            "IncomingShipmentReport", "OutgoingShipmentReport", "AntigenTypingReport", "DirectedPatientReport",
            "StatusReport", "FinanceReport", "PatientAssociationReport", "IssueReport", "BloodUnitTestingReport",
            "CrossmatchTestingReport", "OriginalUnitsFromModification", "TargetUnitsFromModification",
            "ModificationReport", "ModificationEquipmentAndSupplies", "TransfusionReport"
        };

        /// <summary>
        /// The unit's exception tables, under the names the screen reads, and the type of exception each holds
        /// </summary>
        private static readonly Dictionary<string, string> ExceptionTables = new Dictionary<string, string>
        {
            { "ExceptionAntigenTest", "ExceptionAntigenTest" },
            { "GetExceptionReportExpiredUnitReceived", "ExceptionExpiredUnit" },
            { "ExceptionReportLabelMismatch", "ExceptionLabelMismatch" },
            { "ExceptionReportQuarantine", "ExceptionQuarantine" },
            { "ExceptionRemoveFinalUnitStatus", "ExceptionRemoveFinalUnitStatus" },
            { "ExceptionReturnIssuedUnit", "ExceptionReturnIssuedUnit" },
            { "ExceptionReportUnitAboRh", "ExceptionUnitAboRh" },
            { "ExceptionReportUnitModification", "ExceptionUnitModification" },
            { "ExceptionReportUnitSelection", "ExceptionUnitSelection" },
            { "ExceptionReportUnitSupplyForBloodUnit", "ExceptionUnitSupply" },
            { "ExceptionReportQC", "ExceptionQC" }
        };

        private readonly string _filter;

        public BloodUnitReport(Guid bloodUnitGuid)
        {
            // Every query of this report selects with this expression, so each table it reads
            // needs a BloodUnitGuid column. The guid appears in its default hyphenated form.
            this._filter = "BloodUnitGuid = '" + bloodUnitGuid + "'";
        }

        /// <summary>
        /// VbecsReport finds, by reflection, every public property whose name starts with Include
        /// and treats it as a section. IncludedSections shows IncludeIncomingShipmentReport as
        /// "Incoming Shipment Report", and Program accepts these names on the command line, so
        /// adding or renaming one changes both.
        /// </summary>
        public bool IncludeIncomingShipmentReport { get; set; }
        public bool IncludeOutgoingShipmentReport { get; set; }
        public bool IncludeAntigenTypingReport { get; set; }
        public bool IncludeRestrictedPatientReport { get; set; }
        public bool IncludeStatusReport { get; set; }
        public bool IncludeFinanceReport { get; set; }
        public bool IncludePatientAssociationReport { get; set; }
        public bool IncludeIssueReport { get; set; }
        public bool IncludeBloodUnitTestingReport { get; set; }
        public bool IncludeCrossmatchTestingReport { get; set; }
        public bool IncludeModificationReport { get; set; }
        public bool IncludeTransfusionReport { get; set; }
        public bool IncludeExceptionReport { get; set; }

        /// <summary>
        /// The unit and the sections included
        /// </summary>
        public string GetReportCriteria()
        {
            DataTable unit = VbecsDatabase.GetTable("BloodUnit", this._filter);
            // With no row for the guid, the criteria show the filter text itself, e.g. "Blood
            // Unit: BloodUnitGuid = '…'; Sections: …". Otherwise they show UnitId and Product
            // joined by a space.
            string name = unit.Rows.Count == 0 ? this._filter : unit.Rows[0]["UnitId"] + " " + unit.Rows[0]["Product"];
            return "Blood Unit: " + name + "; " + VbecsReport.IncludedSections(this);
        }

        /// <summary>
        /// BloodUnitHistorySummary (no row for an unknown unit), the unit's section tables and exception tables
        /// </summary>
        public DataSet GetReportTables()
        {
            DataSet report = new DataSet();
            DataTable summary = VbecsDatabase.GetTable("BloodUnit", this._filter);
            // The BloodUnit rows go in under the name the report reads. An unknown unit gives an
            // empty table that still has its columns, not a missing table.
            summary.TableName = "BloodUnitHistorySummary";
            report.Tables.Add(summary);
            foreach (string table in SectionTables)
                report.Tables.Add(VbecsDatabase.GetTable(table, this._filter));
            foreach (KeyValuePair<string, string> table in ExceptionTables)
                report.Tables.Add(ExceptionReport.GetExceptions(table.Key, table.Value, this._filter));
            return report;
        }
    }
}
