/*
 * Reads and writes semicolon-separated text files, holding the cells as a flat row-major list of
 * strings next to a list of column headings. Columns come first, either from AddColumn or from the
 * heading line that ReadCells reads; setting a cell, inserting a row or writing the headings locks
 * them. ReadCells can load a file in windows of a given number of rows, with m_BereitsVerarbeitet
 * counting the rows that lie before the buffered window. WriteCsv recreates the file and writes
 * the headings and the buffered rows, and the open file handles stay in fields until Close or
 * Dispose.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace Alvavex.EvteVia
{
    public class CsvFile : IDisposable
    {
        private string m_Name;
        private string m_Filename;
        /// <summary>
        /// Holds the cells of the buffered rows only, one row after another; with 3 columns, cells
        /// 0 to 2 are the first buffered row and 3 to 5 the second.
        /// </summary>
        private List<String> m_Cells = new List<string>();

        /// <summary>
        /// Headings as they are written to the file, with the column prefix prepended.
        /// </summary>
        private List<String> m_Columns = new List<string>();
        /// <summary>
        /// Maps each heading without the prefix to the index of its first column; lookups by name
        /// go through this map, not through m_Columns.
        /// </summary>
        private Hashtable m_ColumnIndexMap = new Hashtable();
        /// <summary>
        /// An entry of true marks a column whose heading repeated an earlier one, and such columns
        /// are left out when writing; indices past the end count as registered.
        /// </summary>
        private List<bool> m_UnRegisteredIndexMap = new List<bool>();

        private char m_CharDelim;
        private string m_ColumnPrefix;
        /// <summary>
        /// Only ever set to true in this class, so the columns stay fixed for the rest of the
        /// object's life.
        /// </summary>
        private bool m_IsColumnsLocked;
        /// <summary>
        /// Number of rows before those held in m_Cells; row numbers passed to the cell methods
        /// count from the start of the data, and this offset is subtracted from them.
        /// </summary>
        private int m_BereitsVerarbeitet;
        private int m_CodePage;

        private FileStream m_FileStream;
        private StreamWriter m_FileWriter;
        private StreamReader m_FileReader;

        public CsvFile(string a_pFilename, string a_pName, string a_pColumnPrefix)
        {
            m_CharDelim = ';';
            m_Name = a_pName;
            m_Filename = a_pFilename;
            m_ColumnPrefix = a_pColumnPrefix;
            m_BereitsVerarbeitet = 0;
            m_IsColumnsLocked = false;
        }

        public void Dispose()
        {
            Close();
        }

        public void AddColumn(string a_pHeading)
        {
            if (IsColumnsLocked() || !IsEmpty()){
                // Columns are locked or cells values are stored
                return;
            }
            string col = "";
            if (a_pHeading.Length > 0){
                col = a_pHeading;
            }

            // The stored heading gets the prefix, but the column is registered under the
            // unprefixed name; with prefix "x_" and heading "Id", "x_Id" is stored and "Id" is
            // registered.
            if (GetColumnPrefix().Length > 0)
                m_Columns.Add(GetColumnPrefix() + col);
            else
                m_Columns.Add(col);
            // The new column's index is the column count minus one; a repeated heading is flagged
            // rather than rejected, so it still takes up a column.
            RegisterColumn(col, GetColumnCount() - 1);
        }
        public bool HasColumn(string a_pColumn)
        {
            if (a_pColumn.Length <= 0){
                return false;
            }
            return GetColumnIndex(a_pColumn) >= 0;
        }

        /// <summary>
        /// Recreates the file, then writes the headings and the rows from m_BereitsVerarbeitet up
        /// to the row count, which is the buffered window; the first row that fails stops the loop.
        /// </summary>
        public bool WriteCsv()
        {
            if (OpenForWrite()){
                bool bRv = true;
                if (WriteHeadings()){
                    if (GetColumnCount() > 0){
                        int rows = GetRowCount();
                        for (int i = GetBereitsVerarbeitet(); i < rows; i++) {
                            if (!WriteRow(i)) {
                                bRv = false;
                                break;
                            }
                        }
                    }
                } else {
                    bRv = false;
                }
                if (Close()){
                    return bRv;
                }
            }
            return false;
        }

        private bool WriteHeadings()
        {
            SetColumnLocked(true);
            if (GetColumnCount() <= 0){
                return true;
            }
            // Headings are written only at the start of the file, which OpenForWrite has just
            // recreated.
            if (m_FileStream.Position > 0)
            {
                return false;
            }

            String line = "";
            // Registered headings are joined with ';' and not quoted; with headings A, B, A the
            // third is flagged as a repeat and the line is "A;B".
            for (int i = 0; i < GetColumnCount(); i++)
            {
                if (IsColumnRegistered(i))
                {
                    if (i > 0)
                        line = line + m_CharDelim;
                    line = line + m_Columns[i];
                }
            }

            return WriteHeading(line);
        }

        private bool WriteHeading(string a_pLine)
        {
            return WriteLine(a_pLine, true);
        }

        private bool WriteLine(string a_pLine, bool a_bNewLine)
        {
            m_FileWriter.Write(a_pLine);
            if (a_bNewLine){
                m_FileWriter.Write("\r\n");
            }
            return true;
        }

        private bool WriteRow(int a_Row)
        {
            if (IsEmpty() || a_Row < 0 || a_Row >= GetRowCount())
            {
                return false;
            }

            string line = "";
            string cell = "";
            int iCol = 0;
            int iCellIndex = GetArrayIndex(0, a_Row);

            // The cell index advances for every column, flagged ones included, so the cells stay
            // aligned with their headings while flagged columns are left out of the line.
            while (iCol < GetColumnCount())
            {
                if (IsColumnRegistered(iCol))
                {
                    if (iCol > 0)
                        line = line + m_CharDelim;
                    cell = "";
                    cell = FormatCell(GetCell(iCellIndex), iCol);
                    line = line + cell;
                }
                iCol++;
                iCellIndex++;
            }

            return WriteLine(line, true);
        }

        /* Ersetze " in " oder " und ; in  : wenn das Textdelimiter " ist*/
        private string FormatCell(string a_pCellContent, int a_Dummy)
        {
            // Null and empty cells become an empty field without quotes; any other cell is wrapped
            // in quotes with each inner quote doubled, so a;"b is written as "a;""b".
            if (a_pCellContent == null || a_pCellContent.Length <= 0)
            {
                return "";
            }
            string line = "";
            string tmp = a_pCellContent;
            tmp = tmp.Replace("\"", "\"\"");
            line += "\"";
            line += tmp;
            line += "\"";
            return line;
        }

        /// <summary>
        /// A negative a_Lines reads all rows from the start, a positive one reads at most that many
        /// rows after those already processed, and 0 reads all remaining rows. Returns false if
        /// opening fails, if a row's cell count differs from the column count, or, apart from the
        /// case handled below, if no row was left to read.
        /// </summary>
        public bool ReadCells(int a_iCodePage, int a_Lines)
        {
            bool ok = true;
            m_CodePage = a_iCodePage;
            // The file is reopened and headings read on a full read, when no columns exist yet or
            // when no file is open; otherwise reading continues from the current position.
            bool fromStart = a_Lines < 0 || GetColumnCount() == 0 || m_FileReader == null;
            if (fromStart){
                ok = OpenForRead();
            }
            if (ok){
                List<String> cells = new List<string>();
                if (fromStart)
                {
                    // AddColumn ignores these headings once the columns are locked, so a repeated
                    // full read keeps the existing columns.
                    if (ReadRow(0, cells, a_iCodePage)) {
                        for (int i = 0; i < cells.Count; i++) {
                            AddColumn(cells[i]);
                        }
                        cells.Clear();
                    } else {
                        // leere Datei
                        return true;
                    }
                }

                GetColumnCount();
                if ( ok )
                {
                    // The row count is taken before the buffer is cleared, so the next window
                    // carries on from here: with 3 columns, 6 buffered cells and offset 0, the
                    // offset becomes 2 and the next row read is row 2.
                    int bis = GetRowCount();
                    ResetCells();
                    SetBereitsVerarbeitet(bis);
                    int end = a_Lines > 0 ? GetBereitsVerarbeitet() + a_Lines : -1;

                    int row = GetBereitsVerarbeitet();
                    ok = false;
                    // The row argument here is at least 1, so ReadRow never rewinds for data rows
                    // and carries on from wherever the reader stands.
                    while (ReadRow(row + 1, cells, a_iCodePage)) 
                    {
                        ok = true;
                        // An empty row is appended at this row's buffer position and then filled;
                        // a row with the wrong number of cells ends the read with false.
                        InsertRow(row, 1);
                        if (!SetRow(row, cells)) {
                            return false;
                        }
                        cells.Clear();
                        ++row;
                        if (end > 0 && row >= end) 
                        {
                            break;
                        }
                    }
                    // Reached only when nothing was buffered and no earlier window exists, for
                    // example a file with only a heading line; one empty row is added and true is
                    // returned.
                    if ( GetRowCount() <= 0 ) {
                        // Zeigt, daß das Ende erreicht wurde
                        InsertRow(row, 1);
                        ok = true;
                    }
                }
            }
            return ok;
        }

        /// <summary>
        /// Parses one logical row into a_pCells, reading further lines while a quoted field is
        /// still open. Returns false at end of file, including inside an open quoted field, and on
        /// a quote inside a field that is neither doubled nor followed by a field end.
        /// </summary>
        private bool ReadRow(int a_Row, List<string> a_pCells, int a_iCodePage)
        {
            if (a_pCells == null)
            {
                return false;
            }
            if (a_Row == 0)
            {
                SeekFromBegin(0);
            }
            string cell = "";
            string line = "";
            bool isString = false;

            do
            {
                if (!ReadLine(out line)){
                    return false;
                }
                // ReadLine drops the line break, so a field that continues on the next line gets
                // CR LF put back between the two parts.
                if (isString) cell += "\r\n";
                // Blank lines between rows are skipped, but only outside a quoted field, where
                // they belong to the cell.
                while (!isString && (line == null || line.Length <= 0 || line == "\r\n" || line == "\n" || line == "\r"))
                {
                    if (!ReadLine(out line))
                    {
                        return false;
                    }
                }

                char lastChar = '\0';
                int i = 0;
                // A quote opens a field only after ';', a line break or at the line start, and
                // closes it only when the next character ends the field; a;"b""c";d yields a, b"c
                // and d.
                for (i = 0; i < line.Length; i++)
                {
                    /* String Anfang erkannt */
                    if (GetLineChar(ref line, i) == '"' && !isString && IsFieldTerminator(lastChar))
                    {
                        isString = true;
                    }
                    /* String Ende erkannt */
                    else if (GetLineChar(ref line, i) == '"' && isString == true && IsFieldTerminator(GetLineChar(ref line, i + 1)))
                    {
                        isString = false;
                    }
                    else
                    {
                        if (isString)
                        {
                            /* " in  String gefunden */
                            if (GetLineChar(ref line, i) == '"' && GetLineChar(ref line, i + 1) == '"')
                            {
                                i++;
                                cell += GetLineChar(ref line, i);
                                continue;
                            }
                            /* falscher String gefunden, kein doppeltes " in String und kein 
                             * Terminology Ende */
                            else if (GetLineChar(ref line, i) == '"' && GetLineChar(ref line, i + 1) != '"')
                            {
                                return false;
                            }
                            /* Newline im String erkannt */
                            else if (GetLineChar(ref line, i) == '\r')
                            {
                                // Inside a field, a lone CR or a lone LF is stored as CR LF, and
                                // an existing CR LF pair is kept as it is.
                                cell += GetLineChar(ref line, i);
                                /* if next character not along with \n  */
                                i++;
                                if (GetLineChar(ref line, i) != '\0')
                                {
                                    if (GetLineChar(ref line, i) != '\n')
                                    {
                                        cell += '\n';
                                    }
                                }
                                else
                                {
                                    cell += '\n';
                                }
                                i--;
                            }
                            /* Newline im String erkannt */
                            else if (GetLineChar(ref line, i) == '\n')
                            {
                                if (lastChar != '\r')
                                {
                                    cell += '\r';
                                }
                                cell += GetLineChar(ref line, i);
                            }
                            else
                            {
                                cell += GetLineChar(ref line, i);
                            }
                        }
                        else
                        {
                            /* kein String, es wird towards Zeilenende geprüft */
                            if (GetLineChar(ref line, i) != ';' && GetLineChar(ref line, i) != '\n'
                               && GetLineChar(ref line, i) != '\r')
                            {
                                cell += GetLineChar(ref line, i);
                            }
                            else if (GetLineChar(ref line, i) == '\r')
                            {
                                // Outside a field, a CR ends the cell only when a character other
                                // than LF follows it; with CR LF the LF ends the cell instead.
                                i++;
                                /* if next character not along with \n  */
                                if (GetLineChar(ref line, i) != '\0' && GetLineChar(ref line, i) != '\n')
                                {
                                    a_pCells.Add(cell);
                                    cell = "";
                                }
                                i--;
                            }
                            else
                            {
                                a_pCells.Add(cell);
                                cell = "";
                            }
                        }
                        lastChar = GetLineChar(ref line, i);
                    }
                }
                // After the loop, i points at the last character; unless a field is still open the
                // pending cell is added, so "a;" yields a and an empty string.
                i--;
                /* Letzte Zelle eine Trennung vorm Zeilende */
                if (!isString && GetLineChar(ref line, i) != '\0' && GetLineChar(ref line, i - 1) != '\n')
                {
                    a_pCells.Add(cell);
                }
            } while ( isString ); /* String mit mehreren Zeilen gefunden*/
            return true;
        }

        /// <summary>
        /// Returns '\0' for positions outside the line, which IsFieldTerminator counts as a field
        /// end, so the start and end of a line act as field boundaries.
        /// </summary>
        private char GetLineChar(ref string a_Line, int index)
        {
            if (index < 0 || index >= a_Line.Length)
            {
                return '\0';
            }
            return a_Line[index];
        }
		
        private bool ReadLine(out string a_String)
        {
            a_String = m_FileReader.ReadLine();
            if (a_String == null)
                return false;
            else
                return true;
        }

        /// <summary>
        /// Inserts column count times a_Rows empty cells at a_BeforeRow's buffer position, shifting
        /// the later rows down.
        /// </summary>
        private void InsertRow(int a_BeforeRow, int a_Rows)
        {
            SetColumnLocked(true);
            int n = GetColumnCount() * a_Rows;
            while (n-- > 0)
            {
                m_Cells.Insert(GetArrayIndex(0, a_BeforeRow), "");
            }
        }

        private bool SetRow(int a_Row, List<string> a_pCStrArray)
        {
            SetColumnLocked(true);
            if (a_pCStrArray == null) {
                return true;
            }
            if (a_pCStrArray.Count != GetColumnCount()) {
                return false;
            }
            int i = 0;
            int pos = GetArrayIndex(0, a_Row);
            while (i < GetColumnCount()) {
                SetCell(a_pCStrArray[i], pos);
                String ss = GetCell(pos);
                i++; pos++;
            }
            return true;
        }

        public void SetCell(string a_pChar, string a_pColumn, int a_Row)
        {
            int col = GetColumnIndex(a_pColumn);
            if (col >= 0) {
                SetCell(a_pChar, col, a_Row);
            }
        }

        /// <summary>
        /// Closes any open handle first, then decodes with the code page stored by ReadCells; a
        /// failure is logged and returned as false.
        /// </summary>
        private bool OpenForRead()
        {
            Close();
            try
            {
                m_FileStream = new FileStream(m_Filename, FileMode.Open, FileAccess.Read);
                m_FileReader = new StreamReader(m_FileStream, Encoding.GetEncoding(m_CodePage));
            }
            catch(Exception e)
            {
                Logger.GetGUILogger().Error("CsvFile.OpenForRead", e);
                return false;
            }
            return true;
        }

        /// <summary>
        /// FileMode.Create truncates an existing file, so each WriteCsv starts from an empty file.
        /// </summary>
        private bool OpenForWrite()
        {
            Close();
            try
            {                
                m_FileStream = new FileStream(m_Filename, FileMode.Create, FileAccess.Write);
                m_FileWriter = new StreamWriter(m_FileStream, Encoding.Default);
            }
            catch (Exception e)
            {
                Logger.GetGUILogger().Error("CsvFile.OpenForWrite", e);
                return false;
            }
            return true;
        }

        private bool Close()
        {
            // The writer is closed before the stream so its buffered text gets flushed; setting
            // the handles to null makes ReadCells reopen the file on its next call.
            if (m_FileWriter != null)
            {
                m_FileWriter.Close();
                m_FileWriter = null;
            }
            if (m_FileReader != null)
            {
                m_FileReader.Close();
                m_FileReader = null;
            }
            if (m_FileStream != null)
            {
                m_FileStream.Close();
                m_FileStream = null;
            }
            return true;
        }

        private void SetCell(string a_pChar, int a_Col, int a_Row)
        {
            SetColumnLocked(true);
            if (a_Col < 0 || a_Col >= GetColumnCount()) {
                return;
            }
            SetCell(a_pChar, GetArrayIndex(a_Col, a_Row));
        }

        public String GetCell(int a_Col, int a_Row)
        {
            return GetCell(GetArrayIndex(a_Col, a_Row));
        }

        private string GetCell(int a_Index)
        {
            int i = a_Index;
            while (i >= m_Cells.Count)
            {
                m_Cells.Add("");
            }
            return m_Cells[a_Index];
        }

        private void SetCell(string a_pChar, int a_Index)
        {
            int i = a_Index;
            while (i >= m_Cells.Count)
            {
                m_Cells.Add("");
            }
            m_Cells[a_Index] = a_pChar;
        }

        private int GetArrayIndex(int a_Col, int a_Row)
        {
            // m_BereitsVerarbeitet voranstellen
            int row = a_Row - GetBereitsVerarbeitet();
            // An invalid column gives -1; otherwise, with 3 columns and offset 10, column 2 of row
            // 12 gives (12-10)*3+2 = 8.
            if (a_Col < 0 || a_Col >= GetColumnCount()) {
                return -1;
            }
            return row * GetColumnCount() + a_Col;
        }

        private int GetBereitsVerarbeitet()
        {
            return m_BereitsVerarbeitet;
        }

        private void SetBereitsVerarbeitet(int a_Rows)
        {
            m_BereitsVerarbeitet = a_Rows;
        }

        /// <summary>
        /// A heading already mapped to another index is a repeat: its column is flagged as
        /// unregistered, the map keeps the first index, and false is returned.
        /// </summary>
        private bool RegisterColumn(string a_pColumn, int a_Index)
        {
            int idx = GetColumnIndex(a_pColumn);
            if (idx >= 0 && idx != a_Index)
            {
                // The map is padded up to the duplicate's slot before it is marked.
                while (m_UnRegisteredIndexMap.Count <= a_Index)
                {
                    m_UnRegisteredIndexMap.Add(false);
                }
                m_UnRegisteredIndexMap[a_Index] = true;
                return false;
            }
            else
            {
                m_ColumnIndexMap[a_pColumn] = a_Index;
                return true;
            }
        }

        private bool IsColumnRegistered(int a_Index)
        {
            if (a_Index >= 0 && a_Index < m_UnRegisteredIndexMap.Count)
            {
                if (m_UnRegisteredIndexMap[a_Index] == true) {
                    return false;
                }
            }
            return true;
        }

        private int GetColumnIndex(string a_pColumn)
        {
            if (!m_ColumnIndexMap.ContainsKey(a_pColumn))
            {
                return -1;
            }
            return (int)m_ColumnIndexMap[a_pColumn];
        }

        private bool IsColumnsLocked()
        {
            return m_IsColumnsLocked;
        }

        private void SetColumnLocked(bool a_Locked)
        {
            m_IsColumnsLocked = a_Locked;
        }

        public String GetColumn(int a_Column)
        {
            return m_Columns[a_Column];
        }

        public int GetColumnCount()
        {
            return m_Columns.Count;
        }

        private int GetRowCount()
        {
            if (GetColumnCount() == 0) {
                return 0;
            }
            // 9 cells, 3 columns and offset 10 give 9/3 + 10 = 13.
            return m_Cells.Count / GetColumnCount() + GetBereitsVerarbeitet();
        }

        private bool IsEmpty()
        {
            return m_Cells.Count == 0;
        }

        private string GetColumnPrefix()
        {
            return m_ColumnPrefix;
        }

        private void ResetCells() 
        { 
            m_Cells.Clear();
        }

        private bool SeekFromBegin(long a_Offset)
        {
            m_FileStream.Seek(a_Offset, SeekOrigin.Begin);
            return true;
        }

        private bool IsFieldTerminator(char a_Char)
        {
            if (a_Char == '\0' || a_Char == ';' || a_Char == '\n' || a_Char == '\r')
            {
                return true;
            }
            return false;
        }
    }
}
