using Microsoft.Reporting.WinForms;

namespace gov.va.med.vbecs.GUI.controls
{
    /// <summary>
    /// The report viewer of the VBECS screens
    /// </summary>
    public class VbecsReportViewer : ReportViewer
    {
    }
}
