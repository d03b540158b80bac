// Stand-in for the Crystal Reports renderer, which can't be had here. It keeps what the programs
// set on a report (the layout name given to Load, the parameter values and the bound tables) and
// ExportToDisk writes a plain text listing of it. It reads no .rpt layout and renders nothing.
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;

namespace CrystalDecisions.Shared
{
    public enum ExportFormatType { PortableDocFormat, Excel, RichText, WordForWindows }

    public enum PaperSize { DefaultPaperSize, PaperCsheet }
}

namespace CrystalDecisions.CrystalReports.Engine
{
    using CrystalDecisions.Shared;

    public class ReportDocument : System.IDisposable
    {
        private string layout;
        private readonly List<string> parameters = new List<string>();

        public Database Database { get; } = new Database();

        public PrintOptions PrintOptions { get; } = new PrintOptions();

        /// <summary>
        /// Opens the layout; its print options replace those set before. No layout is read here,
        /// so the paper size becomes the default.
        /// </summary>
        public void Load(string filename)
        {
            layout = filename;
            PrintOptions.PaperSize = PaperSize.DefaultPaperSize;
        }

        public void SetParameterValue(string name, object value)
        {
            parameters.Add(name + " = " + value);
        }

        public void SetParameterValue(string name, object value, string subreport)
        {
            parameters.Add(subreport + "." + name + " = " + value);
        }

        /// <summary>Ends the document: what was loaded and set on it is dropped.</summary>
        public void Close()
        {
            layout = null;
            parameters.Clear();
        }

        public void Dispose()
        {
            Close();
        }

        public void ExportToDisk(ExportFormatType formatType, string fileName)
        {
            var text = new StringBuilder();
            text.AppendLine("Layout: " + layout);
            text.AppendLine("Format: " + formatType + ", paper: " + PrintOptions.PaperSize);
            foreach (string parameter in parameters)
                text.AppendLine("Parameter " + parameter);
            foreach (Table table in Database.Tables.All)
            {
                text.AppendLine("Table " + table.Name + (table.Source == null ? " (not bound)" : ""));
                if (table.Source == null)
                    continue;
                var columns = new List<string>();
                foreach (DataColumn column in table.Source.Columns)
                    columns.Add(column.ColumnName);
                text.AppendLine("  " + string.Join(" | ", columns));
                foreach (DataRow row in table.Source.Rows)
                    text.AppendLine("  " + string.Join(" | ", row.ItemArray));
            }
            File.WriteAllText(fileName, text.ToString());
        }
    }

    public class PrintOptions
    {
        public PaperSize PaperSize { get; set; }
    }

    public class Database
    {
        public Tables Tables { get; } = new Tables();
    }

    public class Tables
    {
        private readonly List<Table> tables = new List<Table>();

        internal IEnumerable<Table> All => tables;

        public Table this[string name]
        {
            get
            {
                Table table = tables.Find(t => t.Name == name);
                if (table == null)
                {
                    table = new Table(name);
                    tables.Add(table);
                }
                return table;
            }
        }
    }

    public class Table
    {
        internal Table(string name)
        {
            Name = name;
        }

        internal string Name { get; }

        internal DataTable Source { get; private set; }

        public void SetDataSource(DataTable dataTable)
        {
            Source = dataTable;
        }
    }
}
