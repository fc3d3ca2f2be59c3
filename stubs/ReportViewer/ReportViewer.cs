// Stand-in for Microsoft's ReportViewer for Windows Forms (Microsoft.ReportViewer.WinForms), which no package
// registry here serves. It holds only the members that VBECS calls and renders a report definition (.rdlc) as
// plain text: page header, body and page footer, their Textboxes and Subreports, in a read-only scrolling box.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Linq;

namespace Microsoft.Reporting.WinForms
{
    public delegate void SubreportProcessingEventHandler(object sender, SubreportProcessingEventArgs e);

    public delegate void RenderingCompleteEventHandler(object sender, RenderingCompleteEventArgs e);

    public class RenderingCompleteEventArgs : EventArgs
    {
    }

    public class ReportDataSource
    {
        public string Name { get; set; }

        public object Value { get; set; }
    }

    public class ReportParameter
    {
        public ReportParameter(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }

        internal string Value { get; private set; }
    }

    public class SubreportProcessingEventArgs : EventArgs
    {
        internal SubreportProcessingEventArgs(string reportPath, IList<string> dataSourceNames)
        {
            ReportPath = reportPath;
            DataSourceNames = dataSourceNames;
            DataSources = new List<ReportDataSource>();
        }

        public string ReportPath { get; private set; }

        public IList<string> DataSourceNames { get; private set; }

        public IList<ReportDataSource> DataSources { get; private set; }
    }

    public class LocalReport
    {
        /// <summary>
        /// Only =Fields!X.Value, =Parameters!X.Value, =First(Fields!X.Value, "DataSet") and their
        /// Not forms are understood here. Any other expression throws NotSupportedException while
        /// rendering, whereas the real LocalReport evaluates full expressions.
        /// </summary>
        private static readonly Regex Expression =
            new Regex(@"^=(Not\s+)?(?:First\()?(Fields|Parameters)!(\w+)\.Value(?:,\s*""(\w+)""\))?$");

        private XElement _definition;
        private readonly Dictionary<string, XElement> _subreports = new Dictionary<string, XElement>();
        private readonly Dictionary<string, string> _parameters = new Dictionary<string, string>();

        public LocalReport()
        {
            DataSources = new List<ReportDataSource>();
        }

        public IList<ReportDataSource> DataSources { get; private set; }

        public event SubreportProcessingEventHandler SubreportProcessing;

        public void LoadReportDefinition(Stream definition)
        {
            _definition = XDocument.Load(definition).Root;
        }

        public void LoadSubreportDefinition(string reportName, Stream definition)
        {
            _subreports[reportName] = XDocument.Load(definition).Root;
        }

        public void SetParameters(ReportParameter parameter)
        {
            if (_definition == null || !_definition.Descendants(_definition.Name.Namespace + "ReportParameter")
                    .Any(declared => (string)declared.Attribute("Name") == parameter.Name))
                throw new ArgumentException("The report parameter '" + parameter.Name +
                                            "' is not declared in the report definition.");
            _parameters[parameter.Name] = parameter.Value;
        }

        internal string Render()
        {
            Dictionary<string, DataTable> sources = Named(DataSources);
            string mainDataSet = DataSetNames(_definition)[0];
            if (!sources.ContainsKey(mainDataSet))
                return "A data source instance has not been supplied for the data source '" + mainDataSet + "'.";

            StringBuilder text = new StringBuilder();
            foreach (string section in new[] { "PageHeader", "Body", "PageFooter" })
                RenderItems(_definition, _definition.Element(_definition.Name.Namespace + section), sources, text);
            return text.ToString();
        }

        private void RenderItems(XElement report, XElement section, Dictionary<string, DataTable> sources,
            StringBuilder text)
        {
            if (section == null)
                return;
            XNamespace ns = report.Name.Namespace;
            // Only Textbox and Subreport items produce output; tables, rectangles, images and
            // other items are skipped, unlike the real renderer, which draws every report item.
            foreach (XElement item in section.Element(ns + "ReportItems").Elements())
            {
                XElement hidden = item.Element(ns + "Visibility")?.Element(ns + "Hidden");
                if (hidden != null && Convert.ToBoolean(Evaluate(report, hidden.Value, sources)))
                    continue;
                if (item.Name.LocalName == "Textbox")
                    text.AppendLine(Convert.ToString(Evaluate(report, item.Element(ns + "Value").Value, sources)));
                else if (item.Name.LocalName == "Subreport")
                    RenderSubreport(item.Element(ns + "ReportName").Value, text);
            }
        }

        private void RenderSubreport(string reportName, StringBuilder text)
        {
            XElement report;
            if (!_subreports.TryGetValue(reportName, out report))
            {
                text.AppendLine("Error: Subreport could not be shown.");
                return;
            }
            List<string> names = DataSetNames(report);
            SubreportProcessingEventArgs args = new SubreportProcessingEventArgs(reportName, names);
            SubreportProcessing?.Invoke(this, args);
            Dictionary<string, DataTable> sources = Named(args.DataSources);
            if (names.Any(name => !sources.ContainsKey(name)))
            {
                text.AppendLine("Error: Subreport could not be shown.");
                return;
            }

            XNamespace ns = report.Name.Namespace;
            RenderItems(report, report.Element(ns + "Body"), sources, text);
            IEnumerable<string> columns = DataSet(report, names[0]).Descendants(ns + "DataField").Select(f => f.Value);
            foreach (DataRow row in sources[names[0]].Rows)
                text.AppendLine("    " + string.Join(" | ", columns.Select(column => Convert.ToString(row[column]))));
        }

        private object Evaluate(XElement report, string expression, Dictionary<string, DataTable> sources)
        {
            if (!expression.StartsWith("="))
                return expression;
            Match match = Expression.Match(expression.Trim());
            if (!match.Success)
                throw new NotSupportedException("Expression not supported: " + expression);

            string name = match.Groups[3].Value;
            object value;
            if (match.Groups[2].Value == "Parameters")
            {
                string parameter;
                _parameters.TryGetValue(name, out parameter);
                value = parameter;
            }
            else
            {
                string dataSet = match.Groups[4].Success ? match.Groups[4].Value : DataSetNames(report)[0];
                XElement field = DataSet(report, dataSet).Descendants(report.Name.Namespace + "Field")
                    .First(f => (string)f.Attribute("Name") == name);
                DataTable table = sources[dataSet];
                value = table.Rows.Count == 0 ? null : table.Rows[0][field.Element(report.Name.Namespace + "DataField").Value];
            }
            return match.Groups[1].Success ? (object)!Convert.ToBoolean(value) : value;
        }

        private static XElement DataSet(XElement report, string name)
        {
            return report.Descendants(report.Name.Namespace + "DataSet").First(d => (string)d.Attribute("Name") == name);
        }

        private static List<string> DataSetNames(XElement report)
        {
            return report.Descendants(report.Name.Namespace + "DataSet").Select(d => (string)d.Attribute("Name")).ToList();
        }

        private static Dictionary<string, DataTable> Named(IEnumerable<ReportDataSource> dataSources)
        {
            Dictionary<string, DataTable> named = new Dictionary<string, DataTable>();
            foreach (ReportDataSource source in dataSources)
                if (source.Name != null)
                    named[source.Name] = (DataTable)source.Value;
            return named;
        }
    }

    public class ReportViewer : UserControl
    {
        private readonly TextBox _page = new TextBox();
        private string _rendered;

        public ReportViewer()
        {
            LocalReport = new LocalReport();
            _page.Multiline = true;
            _page.ReadOnly = true;
            _page.ScrollBars = ScrollBars.Both;
            _page.WordWrap = false;
            _page.Font = new Font(FontFamily.GenericMonospace, 9F);
            _page.Dock = DockStyle.Fill;
            Controls.Add(_page);
        }

        public LocalReport LocalReport { get; private set; }

        /// <summary>
        /// In this stub the Show… properties only store their values, since it has no toolbar; in
        /// the real viewer they hide or show the toolbar's buttons.
        /// </summary>
        public bool ShowExportButton { get; set; }

        public bool ShowRefreshButton { get; set; }

        public bool ShowStopButton { get; set; }

        public bool ShowBackButton { get; set; }

        public bool ShowDocumentMapButton { get; set; }

        public bool ShowFindControls { get; set; }

        public event CancelEventHandler RenderingBegin;

        public event RenderingCompleteEventHandler RenderingComplete;

        /// <summary>
        /// This stub renders at once and raises RenderingComplete before returning, while the real
        /// viewer processes the report in the background and raises the event later.
        /// </summary>
        public void RefreshReport()
        {
            CancelEventArgs begin = new CancelEventArgs();
            RenderingBegin?.Invoke(this, begin);
            if (begin.Cancel)
                return;
            _rendered = LocalReport.Render();
            _page.Text = _rendered;
            RenderingComplete?.Invoke(this, new RenderingCompleteEventArgs());
        }

        /// <summary>
        /// This stub prints the rendered plain text line by line in the monospace font, wrapping
        /// long lines, whereas the real viewer prints the report's rendered pages.
        /// </summary>
        public DialogResult PrintDialog()
        {
            if (_rendered == null)
                throw new InvalidOperationException("The report has not been rendered.");

            using (PrintDocument document = new PrintDocument())
            using (System.Windows.Forms.PrintDialog dialog = new System.Windows.Forms.PrintDialog())
            {
                dialog.Document = document;
                DialogResult result = dialog.ShowDialog(FindForm());
                if (result != DialogResult.OK)
                    return result;

                Queue<string> lines = new Queue<string>(_rendered.Split('\n').Select(line => line.TrimEnd('\r')));
                document.PrintPage += (sender, e) =>
                {
                    // Mono's printing (libgdiplus) takes page units for points, not hundredths of an inch
                    if (Type.GetType("Mono.Runtime") != null)
                        e.Graphics.Transform = new Matrix(0.72F, 0, 0, 0.72F, 0, 0);
                    float top = e.MarginBounds.Top;
                    float height = _page.Font.GetHeight(e.Graphics);
                    while (lines.Count > 0 && top + height <= e.MarginBounds.Bottom)
                    {
                        // a line wider than the page goes on to the next lines, broken at a space where there is one
                        string line = lines.Dequeue();
                        int fit = line.Length;
                        while (fit > 1 && e.Graphics.MeasureString(line.Substring(0, fit), _page.Font).Width > e.MarginBounds.Width)
                            fit--;
                        if (fit < line.Length)
                        {
                            int space = line.LastIndexOf(' ', fit);
                            if (space > 0)
                                fit = space;
                            lines = new Queue<string>(new[] { line.Substring(fit).TrimStart(' ') }.Concat(lines));
                            line = line.Substring(0, fit);
                        }
                        e.Graphics.DrawString(line, _page.Font, Brushes.Black, e.MarginBounds.Left, top);
                        top += height;
                    }
                    e.HasMorePages = lines.Count > 0;
                };
                document.Print();
                return result;
            }
        }
    }
}
