using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Microsoft.Reporting.WinForms;

namespace gov.va.med.vbecs.BOL
{
    /// <summary>
    /// What all VBECS reports share: header, footer and the viewer's buttons
    /// </summary>
    public static class VbecsReport
    {
        /// <summary>
        /// Who printed the report and when
        /// </summary>
        public static DataSet GetReportHeader(string userName)
        {
            return OneRow("ReportHeader", new[] { "PrintedBy", "PrintedOn" }, "Printed by " + userName,
                "Printed on " + VBECSDateTime.GetDivisionCurrentDateTime().ToString("MM/dd/yyyy HH:mm", CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// The criteria the report was run with
        /// </summary>
        public static DataSet GetReportFooter(string criteria)
        {
            return OneRow("ReportFooter", new[] { "ReportCriteria" }, criteria);
        }

        /// <summary>
        /// Shows only print, zoom and page navigation on the viewer's toolbar
        /// </summary>
        public static void SetUpReportButtons(ReportViewer reportViewer)
        {
            reportViewer.ShowExportButton = false;
            reportViewer.ShowRefreshButton = false;
            reportViewer.ShowStopButton = false;
            reportViewer.ShowBackButton = false;
            reportViewer.ShowDocumentMapButton = false;
            reportViewer.ShowFindControls = false;
        }

        /// <summary>
        /// The report's Include... properties: the sections it may show
        /// </summary>
        internal static IEnumerable<PropertyInfo> Sections(object report)
        {
            return report.GetType().GetProperties().Where(property => property.Name.StartsWith("Include"));
        }

        /// <summary>
        /// The sections the report includes, for its criteria
        /// </summary>
        internal static string IncludedSections(object report)
        {
            return "Sections: " + string.Join(", ", Sections(report)
                .Where(section => (bool)section.GetValue(report, null))
                .Select(section => Regex.Replace(section.Name.Substring("Include".Length), "(?<=[a-z])(?=[A-Z])", " ")));
        }

        internal static DataSet OneRow(string tableName, string[] columns, params object[] values)
        {
            DataTable table = new DataTable(tableName);
            foreach (string column in columns)
                table.Columns.Add(column);
            table.Rows.Add(values);
            DataSet dataSet = new DataSet();
            dataSet.Tables.Add(table);
            return dataSet;
        }
    }
}
