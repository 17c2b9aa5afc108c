/*
 * Checks that CsvFile writes its cells and reads them back unchanged, including a semicolon inside
 * a value, embedded double quotes and a CRLF line break. Each test writes a random temp file,
 * reads it with a fresh CsvFile and deletes the file.
 */
using System.IO;
using Alvavex.EvteVia;
using Xunit;

namespace EvteVia.Tests
{
    public class CsvFileTests
    {
        [Fact]
        public void FormDataRoundTripsThroughCsvWithQuotesAndDelimiters()
        {
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".csv");
            var csv = new CsvFile(file, "form", "");
            csv.AddColumn("Name");
            csv.AddColumn("Remark");
            csv.SetCell("Miller; John", "Name", 0);
            csv.SetCell("say \"hi\"", "Remark", 0);
            Assert.True(csv.WriteCsv());
            // read on in batches: the file is opened anew, its held row counts as processed
            Assert.True(csv.ReadCells(0, 1));
            // GetCell takes the column first and then the row, as the Remark check at column 1
            // below shows.
            Assert.Equal("Miller; John", csv.GetCell(0, 1));

            var back = new CsvFile(file, "form", "");
            Assert.True(back.ReadCells(0, -1));
            // The header line gives the two columns and is not counted as a data row, so the first
            // written row is row 0.
            Assert.Equal(2, back.GetColumnCount());
            Assert.Equal("Miller; John", back.GetCell(0, 0));
            Assert.Equal("say \"hi\"", back.GetCell(1, 0));
            File.Delete(file);
        }

        [Fact]
        public void MultiLineCellComesBackWithItsLineBreak()
        {
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".csv");
            var csv = new CsvFile(file, "form", "");
            csv.AddColumn("Address");
            csv.AddColumn("Zip");
            csv.SetCell("Main St 1\r\nSpringfield", "Address", 0);
            csv.SetCell("12345", "Zip", 0);
            Assert.True(csv.WriteCsv());

            // The reader is disposed before the file is deleted.
            using (var back = new CsvFile(file, "form", ""))
            {
                Assert.True(back.ReadCells(0, -1));
                Assert.Equal("Main St 1\r\nSpringfield", back.GetCell(0, 0));
                Assert.Equal("12345", back.GetCell(1, 0));
            }
            File.Delete(file);
        }
    }
}
