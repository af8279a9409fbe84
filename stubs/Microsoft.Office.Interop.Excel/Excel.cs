// Stand-in for Microsoft Excel's interop assembly, which needs Excel itself installed.
// It holds only the members that toplu_isler's Excel handler calls, and reads the picked
// .xls/.xlsx file through the ExcelDataReader package. Sheets and cells are 1-based, as in Excel.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ExcelDataReader;

namespace Microsoft.Office.Interop.Excel
{
    public class Application
    {
        public Workbooks Workbooks { get; } = new Workbooks();

        /// <summary>Open reads each file whole and closes it, so Excel holds nothing to end.</summary>
        public void Quit() { }
    }

    public class Workbooks
    {
        public Workbook Open(string Filename)
        {
            List<Worksheet> sayfalar = new List<Worksheet>();
            using (FileStream akis = File.Open(Filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (IExcelDataReader okuyucu = ExcelReaderFactory.CreateReader(akis))
            {
                do
                {
                    List<object[]> satirlar = new List<object[]>();
                    while (okuyucu.Read())
                    {
                        object[] satir = new object[okuyucu.FieldCount];
                        for (int i = 0; i < satir.Length; i++)
                            satir[i] = okuyucu.GetValue(i);
                        satirlar.Add(satir);
                    }
                    sayfalar.Add(new Worksheet(new Range(satirlar)));
                } while (okuyucu.NextResult());
            }
            return new Workbook(new Sheets(sayfalar));
        }
    }

    public class Workbook
    {
        public Workbook(Sheets sheets) { Sheets = sheets; }

        public Sheets Sheets { get; }

        /// <summary>Nothing to close or save: Open has already closed the file.</summary>
        public void Close(object SaveChanges) { }
    }

    public class Sheets
    {
        private readonly List<Worksheet> sayfalar;

        public Sheets(List<Worksheet> sayfalar) { this.sayfalar = sayfalar; }

        public Worksheet this[int index] => sayfalar[index - 1];
    }

    public class Worksheet
    {
        public Worksheet(Range usedRange) { UsedRange = usedRange; }

        public Range UsedRange { get; }
    }

    /// <summary>
    /// The used cells of a sheet. Rows and Columns carry only their Count; Cells[row, column]
    /// gives the cell, whose Value2 is null outside the used cells.
    /// </summary>
    public class Range
    {
        private readonly List<object[]> satirlar;

        public Range(List<object[]> satirlar)
        {
            this.satirlar = satirlar;
            Rows = new Sayi(satirlar.Count);
            Columns = new Sayi(satirlar.Select(x => x.Length).DefaultIfEmpty(0).Max());
        }

        private Range(object value2) { Value2 = value2; }

        public Sayi Rows { get; }

        public Sayi Columns { get; }

        public Range Cells => this;

        public object Value2 { get; }

        public Range this[int row, int column]
        {
            get
            {
                object deger = null;
                if (row >= 1 && row <= satirlar.Count && column >= 1 && column <= satirlar[row - 1].Length)
                    deger = satirlar[row - 1][column - 1];
                return new Range(deger);
            }
        }

        public class Sayi
        {
            public Sayi(int count) { Count = count; }

            public int Count { get; }
        }
    }
}
