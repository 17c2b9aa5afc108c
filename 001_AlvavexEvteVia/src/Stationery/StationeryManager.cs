/*
 * Keeps a per-viewer cache of stationery files and their pages and lays them onto the viewer's
 * page canvases. A request finds or creates the StationeryFile by name; a page already cached is
 * applied at once, and otherwise ConvertPage applies a new StationeryPage and, for a non-empty
 * file name, queues a PDF2EMF job on the viewer's converter thread. The converter later raises
 * PageCompleted, which uses the ConverterData attached to the job to find the same file and page
 * again and store the resulting EMF names. BuildProperty reports the cached state as one string.
 */
#region ***** usings
using System;
using System.Collections.Generic;
using Alvavex.EvteVia.Converter;

#endregion

namespace Alvavex.EvteVia.Stationery
{
    public class StationeryManager
    {
        private Viewer _viewer;
        /// <summary>
        /// Looked up by exact file name, so only the first entry for a name is ever found; entries
        /// are added but never removed here.
        /// </summary>
        private List<StationeryFile> files = new List<StationeryFile>();
        #region Construction
        /// <summary>
        /// Construction
        /// </summary>
        /// <param name="viewer"></param>
        public StationeryManager(Viewer viewer)
        {
            _viewer = viewer;
        }

        /// <summary>
        /// destruction
        /// </summary>
        ~StationeryManager()
        {
        }
        #endregion

        /// <summary>
        /// convert a pageNrStationery out of Stationeryfile to pageNr emf
        /// </summary>
        /// <param name="stationeryFileName"></param>
        /// <param name="pageNrStationery"></param>
        /// <param name="pageNr"></param>
        public void RequestStationeryMetafile(string stationeryFileName, int pageNrStationery, int pageNr)
        {
            // A file seen for the first time cannot have cached pages, so it goes straight to
            // conversion.
            StationeryFile sfile = GetStationeryFile(stationeryFileName);
            if (sfile == null)
            {
                sfile = new StationeryFile(stationeryFileName);
                files.Add(sfile);
                ConvertPage(sfile, pageNrStationery, pageNr);
                return;
            }

            StationeryPage spage = sfile.GetPage(pageNrStationery);
            if (spage == null)
            {
                // The file is known but this page was never converted, so a new page is created
                // and fetched.
                ConvertPage(sfile, pageNrStationery, pageNr);
                return;
            }

            // just apply the stationeryPage onto the backgorund
            spage.ApplyPageToPageCanvas(_viewer.GetPageCanvas(pageNr));
        }

        /// <summary>
        /// removes a pageNrStationery out of StationeryFile and cleans the PageNr
        /// </summary>
        /// <param name="stationeryFileName"></param>
        /// <param name="pageNrStationery"></param>
        /// <returns></returns>
        public bool RemoveStationeryMetafile(string stationeryFileName, int pageNrStationery)
        {
            // Only the page is cleaned up; the StationeryFile stays in the list. Returns false for
            // an unknown file or page.
            StationeryFile sfile = GetStationeryFile(stationeryFileName);
            if (sfile == null) return false;

            StationeryPage spage = sfile.GetPage(pageNrStationery);
            if (spage == null) return false;
            spage.RemoveStationeryAndCleanup();
            return true;
        }

        /// <summary>
        /// gathers settings in done request in a messege to send to client
        /// </summary>
        /// <returns></returns>
        internal string BuildProperty()
        {
            // Joins the non-empty results of files with a non-empty name using ";", so results
            // "a", "" and "b" give "a;b" with no leading or doubled separator.
            string result = string.Empty;
            for (int i = 0; i < files.Count; i++)
            {
                if (!string.IsNullOrEmpty(files[i].Filename))
                {
                    string sfn = files[i].BuildProperty();
                    if (!string.IsNullOrEmpty(result) && !string.IsNullOrEmpty(sfn))
                    {
                        result += ";" + sfn;
                    }
                    else if (!string.IsNullOrEmpty(sfn))
                    {
                        result = sfn;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// return a StationeryFile by looking for filename
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        private StationeryFile GetStationeryFile(string filename)
        {
            for (int i = 0; i < files.Count; i++)
            {
                // Plain string equality, so the match is case-sensitive and a null name only
                // matches a file whose Filename is null.
                if (files[i].Filename == filename)
                    return files[i];
            }
            return null;
        }

        /// <summary>
        /// Puts the pageNumber on to pagenumber
        /// </summary>
        /// <param name="sfile"></param>
        /// <param name="pageNrStationery"></param>
        /// <param name="pageNr"></param>
        private void ConvertPage(StationeryFile sfile, int pageNrStationery, int pageNr)
        {
            // The second argument is true only for a non-empty file name; the page is put on the
            // canvas before any conversion so the canvas has it right away.
            StationeryPage sPage = new StationeryPage(pageNrStationery, sfile.Filename != "", sfile);
            sPage.ApplyPageToPageCanvas(_viewer.GetPageCanvas(pageNr));

            // An empty file name gets a page on the canvas but no conversion job.
            if (sfile.Filename != "")
            {
                // its a stationery page wa want to use so fetch it
                IFileConverter converter;
                string Ftemp2 = Document.CreateResultFileName(MimeType.PDF, _viewer.TmpDirectory);

                converter = new PDF2EMF();
                // Only the one requested stationery page is converted, given as its number in
                // text, such as "3".
                converter.PagesToConvert = pageNrStationery.ToString();
                converter.SourceFileName = sfile.Filename;
                converter.DestFileName = _viewer.TmpDirectory + Ftemp2 + ".emf";
                converter.NativeDllPath = _viewer.NativeDllsPath;
                // Carried with the job so PageCompleted can find the file and page again through
                // GetStationeryFile and GetPage.
                converter.Data = new ConverterData()
                {
                    PageNr = pageNr,
                    StationeryPageNr = pageNrStationery,
                    StationeryFilename = sfile.Filename
                };

                converter.PageCompleted += new FileConverterEventHandler(PageCompleted);
                converter.FileCompleted += new FileConverterEventHandler(FileCompleted);
                converter.OnConvertError += new FileConverterEventHandler(OnConvertError);
                ((PDF2EMF)converter).PasswordRequest += new PasswordRequestEventHandler(PasswordRequest);

                // The job is queued with the current document and the value 100 and finishes
                // later, so results arrive through the events above.
                _viewer.FileConverterThread.Add(converter, _viewer.CurrentDocument, 100);
            }
        }

        #region events
        /// <summary>
        /// PageCompleted is from the converter so use in Viewer
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PageCompleted(object sender, EventArgs e)
        {
            FileConverterEventArgs cde = (FileConverterEventArgs)e;
            // Returns only when e is null; an argument of another type makes the cast itself
            // throw.
            if (cde == null) return;

            IFileConverter fconv = (IFileConverter)sender;

            string[] eFn = null;
            eFn = Document.GetCurrentFileResult(fconv.DestFileName,
                                                fconv.SourceMimeType,
                                                cde.CurrentPageNr,
                                                _viewer.RenderMode);

            string[] ebFn = null;
            // In progressive mode a second result is looked up with page 0 and kept as the basic
            // EMF name.
            if (_viewer.RenderMode == RenderMode.Progressive)
                ebFn = Document.GetCurrentFileResult(fconv.DestFileName,
                                                fconv.SourceMimeType,
                                                0,
                                                _viewer.RenderMode);

            // Expects the file and page created in ConvertPage still to be found under the names
            // and numbers in ConverterData.
            StationeryFile sfile = GetStationeryFile(((ConverterData)fconv.Data).StationeryFilename);
            StationeryPage spage = sfile.GetPage(((ConverterData)fconv.Data).StationeryPageNr);
            if (eFn != null && eFn.GetLength(0) > 0)
            {
                spage.EMFFilename = eFn[0];
            }
            if (ebFn != null && ebFn.GetLength(0) > 0)
            {
                spage.EMFFilenameBasic = ebFn[0];
            }

            // Set last, after the EMF names are stored.
            spage.Fetching = false;
        }

        /// <summary>
        /// FileCompleted is from the converter so use in viewer
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FileCompleted(object sender, EventArgs e)
        {
        }


        private void OnConvertError(object sender, FileConverterEventArgs e)
        {
            // Errors are forwarded to the viewer's current document instead of being handled here.
            _viewer.CurrentDocument.Document_OnConvertError(sender, e);
        }

        /// <summary>
        /// request password from viewer/plugin
        /// </summary>
        /// <param name="sender"></param>
        /// <returns></returns>
        private string PasswordRequest(object sender)
        {
            // Hands back whatever the viewer supplies for the converter's password request.
            return _viewer.GetPassword();
        }
        #endregion
    }
}
