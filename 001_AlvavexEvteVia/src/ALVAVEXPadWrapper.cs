/*
 * Wraps a native signature-pad library object for one capture session, and adds static helpers
 * that open short-lived pad instances to check for hardware and to read signatures stored in a
 * file. Instance use runs in order: StartCapture initializes the pad from the configuration and
 * begins capturing into a window. SignDocument then writes the captured signature into a file at a
 * form field's position, and StopCapture or Dispose ends the session. The flags _initialized and
 * _signing track the native state, so stop and de-initialization are only called when needed.
 * Failures are logged and shown through the viewer instead of being rethrown.
 */
using System.IO;
using System.Windows.Forms;
using de.alvavex.comod;
using System.Collections.Generic;

namespace Alvavex.EvteVia
{
    internal class ALVAVEXPadWrapper : System.IDisposable
    {
        /// <summary>
        /// Native pad object; set to null once disposed, after which Dispose does nothing.
        /// </summary>
        AlvavexPad _cibpad;
        Viewer _viewer;
        /// <summary>
        /// StartCapture runs InitProperties and Init only while this is false, and Dispose
        /// de-initializes the pad only when it is true.
        /// </summary>
        bool _initialized = false;
        /// <summary>
        /// True while a capture started by StartSignature is running; StopCapture clears it even
        /// when the native stop fails.
        /// </summary>
        bool _signing = false;
        PadConfiguration _padConfiguration;

        internal ALVAVEXPadWrapper(string nativeDllPath, PadConfiguration padConfiguration, Viewer viewer)
        {
            _cibpad = new AlvavexPad(_moduleName(nativeDllPath));
            _padConfiguration = padConfiguration;
            _viewer = viewer;
        }

        /// <summary>
        /// Provider and TempPath are set first, so configured properties with the same keys are
        /// applied later and replace them. For the signotec-signpad provider, a default
        /// SensorSignRect is added only when the configuration lacks one.
        /// </summary>
        static void InitProperties(AlvavexPad pad, PadConfiguration padConfiguration)
        {
            pad.SetProperty("Provider", padConfiguration.Provider);
            pad.SetProperty("TempPath", Path.GetTempPath());
			if (padConfiguration.Provider == "signotec-signpad" && !padConfiguration.Properties.ContainsKey("SensorSignRect"))
				pad.SetProperty("SensorSignRect", "0;0;-1;-1");
			
            foreach (var s in padConfiguration.Properties.Keys)
                pad.SetProperty((string)s, (string)padConfiguration.Properties[s]);
        }

        /// <summary>
        /// Picks the native library by process bitness: an IntPtr size of 8 gives cibpad64.dll,
        /// while 4 or any other size gives cibpad32.dll. A null or empty folder yields an empty
        /// string rather than a path.
        /// </summary>
        static string _moduleName(string nativeDllPath)
        {
            if (!string.IsNullOrEmpty(nativeDllPath))
            {
                switch (System.IntPtr.Size) {
                    case 4:
                        return Path.Combine(nativeDllPath, "cibpad32.dll");
                    case 8:
                        return Path.Combine(nativeDllPath, "cibpad64.dll");
                    default:
                        return Path.Combine(nativeDllPath, "cibpad32.dll");
                }
			}

			return string.Empty;
        }

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this); 
        }

        /// <summary>
        /// A running capture is stopped before DeInit. The finally block also runs after a logged
        /// DeInit failure, so once the pad was initialized the native object is disposed and the
        /// field released.
        /// </summary>
        public void Dispose(bool disposing)
        {
            if (_cibpad == null || !_initialized)
                return;

            try
            {
                if (_signing)
                   StopCapture();

                _cibpad.DeInit();
            }
            catch (System.Exception e)
            {
                Logger.GetGUILogger().Error("DeInitPad: ", e);
				return;
            }
            finally
            {
                _initialized = false;
                _cibpad.Dispose();
                _cibpad = null;
            }
        } // Dispose(bool disposing)

        public bool SensorTouched
        {
            get
            {
                if (!_initialized)
                    return false;

                // While capturing, touch is judged from the amount of buffered bio data, except
                // for the provider "signotec", which reads the pad property; "signotec-signpad"
                // takes the bio data path.
                if (_signing && _padConfiguration.Provider != "signotec")
                {
                    // Stepover hat Biodata immer im Buffer (Mindestens 50 Byte)
                    int minL = (_padConfiguration.Provider == "StepOver") ? 50 : 0;
                    // Exactly 50 buffered bytes reads as untouched for StepOver, but any byte
                    // reads as touched for other providers.
                    return (_cibpad.GetBioDataLen() > minL);
                }

                return _cibpad.GetBoolProperty("SensorTouched");
            }
        }

        /// <summary>
        /// Returns the StartSignature result. A capture already in progress is stopped first, so a
        /// new one starts on the given control, whose handle and full client size are registered
        /// with the pad.
        /// </summary>
        internal bool StartCapture(Control parent)
        {
            if (!_initialized)
            {
                InitProperties(_cibpad, _padConfiguration);

				_cibpad.Init(_padConfiguration.Provider);
                _initialized = true;
            }
            if (_signing)
            {
                StopCapture();
            }

			try
			{
				_cibpad.SetProperty("ParentHwnd", parent.Handle.ToString());
				_cibpad.RegisterWindow(parent.Handle,
									   0,
									   0,
									   parent.Width,
									   parent.Height);

				//Start to capture signing data
				_signing = _cibpad.StartSignature(parent.Handle,
												  0,
												  0,
												  0,
												  0);
				return _signing;
            }
            catch (System.Exception e)
            {
                Logger.GetGUILogger().Error("StartCapture: ", e);
                _viewer.ShowMessageBoxError(MessageBoxId.ALVAVEXPadError, e.Message);
				return false;
            }
			
        }

        /// <summary>
        /// Does nothing unless a capture is running. The finally block clears _signing even if the
        /// native calls throw, so the next StartCapture does not try to stop it again.
        /// </summary>
        internal void StopCapture()
        {
            if (!_signing || _cibpad == null)
                return;

			try
			{
				//Warning capturing isn't stopped if last function isn't called
				_cibpad.StopSignature(System.IntPtr.Zero);
				_cibpad.UnregisterWindow(System.IntPtr.Zero);
			}
			catch (System.Exception e)
			{
				Logger.GetGUILogger().Error("StopCapture: ", e);
				_viewer.ShowMessageBoxError(MessageBoxId.ALVAVEXPadError, e.Message);
			}
			finally
			{
				_signing = false;
			}
        }

        internal bool SignDocument(string filename, string reason, string name, FormSignature field)
        {
            if (!_signing)
            {
                Logger.GetGUILogger().Error("SignDocument: capturing procees have not been started.");
                return false;
            }
            //Sign the document
            var structSigData = new AlvavexPadSignatureInfoStruct();
            structSigData.PadId = "";
            structSigData.TempPath = Path.GetTempPath();
            structSigData.FileName = filename;
            structSigData.BioData = null;
            structSigData.Reason = reason;
            structSigData.Name = name;
            structSigData.PageNr = field.Page;
            // Field positions are converted from pixels at Global's DPI to 72-per-inch units; for
            // example, Left 192 at X_DPI 96 gives 192 / 96 * 72 = 144, and the int cast drops any
            // fraction.
            structSigData.x = (int)(field.Pos.Left / Global.X_DPI * 72f);
            structSigData.y = (int)(field.Pos.Top / Global.Y_DPI * 72f);
            structSigData.w = (int)(field.Pos.Width / Global.X_DPI * 72f);
            structSigData.h = (int)(field.Pos.Height / Global.Y_DPI * 72f);

            try
            {
                _cibpad.SetProperty("UseDigSig", field.IsDIGSIG);
                _cibpad.SetProperty("DigSigFieldName", field.Name);

                // Per-field name, reason and page are set only for digital signature fields on the
                // two signotec providers.
                if (field.IsDIGSIG)
                {
                    if (_padConfiguration.Provider == "signotec" || _padConfiguration.Provider == "signotec-signpad")
                    {
                        _cibpad.SetProperty(field.Name + ".Name", name);
                        _cibpad.SetProperty(field.Name + ".Reason", reason);
                        _cibpad.SetProperty(field.Name + ".Page", field.Page.ToString());

                        // when we don't have template fields signotec.sigma needs some 
                        // layout information for adhoc signatures. We must also suppress
                        // the default fulllayout, because we have the ugly aspect ration
                        // of 72dpi, which the adhoc layout feature can clean.
                        if (field.IsAdhocSign)
                        {
                            // Edges come from the converted values, e.g. y 144 and h 36 give Top
                            // 144 and Bottom 180.
                            _cibpad.SetProperty(field.Name + ".Rect.Top", structSigData.y.ToString());
                            _cibpad.SetProperty(field.Name + ".Rect.Bottom", (structSigData.y + structSigData.h).ToString());
                            _cibpad.SetProperty(field.Name + ".Rect.Left", structSigData.x.ToString());
                            _cibpad.SetProperty(field.Name + ".Rect.Right", (structSigData.x + structSigData.w).ToString());
                        }
                    }
                }

                _cibpad.AddSignature(structSigData);
            }
            catch (System.Exception e)
            {
                Logger.GetGUILogger().Error("SignDocument: ", e);
                _viewer.ShowMessageBoxError(MessageBoxId.ALVAVEXPadError, e.Message);
				return false;
            }

            return true;
        }

        /// <summary>
        /// Uses a throwaway pad with only Provider and HardwareLicense set, not the full
        /// configuration. Returns true when the calls complete without an exception, and false
        /// otherwise.
        /// </summary>
        internal static bool IsPadAvailible(string NativeDllsPath, PadConfiguration padConfiguration, Viewer viewer)
        {
            try
            {
				using (AlvavexPad pad = new AlvavexPad(_moduleName(NativeDllsPath)))
				{
					pad.SetProperty("Provider", padConfiguration.Provider);
					pad.SetProperty("HardwareLicense", (string)padConfiguration.Properties["HardwareLicense"]);
					pad.IsPadAvailable();

					return true;
				}
            }
            catch (System.Exception e)
            {
                Logger.GetGUILogger().Error("IsPadAvailible: ", e);
                viewer.ShowMessageBoxError(MessageBoxId.ALVAVEXPadError, e.Message);
				return false;
            }
        }

        /// <summary>
        /// Stored signatures are fetched by 1-based index up to the reported count and appended to
        /// the caller's list. A count of 0 adds nothing, and entries added before a failure stay in
        /// the list.
        /// </summary>
        internal static void GetSignaturesInfo(string FileName, Viewer viewer, List<AlvavexPadSignatureInfoStruct> signatureList, PadConfiguration padConfiguration)
        {
            try
            {
                using (AlvavexPad pad = new AlvavexPad(_moduleName(viewer.NativeDllsPath)))
                {
                    InitProperties(pad, padConfiguration);

                    int num = 0;
                    pad.GetSignDataCount(FileName, out num);
                    for (int i = 1; i <= num; i++)
                    {
                        AlvavexPadSignatureInfoStruct signatureInfo = new AlvavexPadSignatureInfoStruct();
                        pad.GetSignData(FileName, ref signatureInfo, i, num);

                        signatureList.Add(signatureInfo);
                    }
                }
            }
            catch (System.Exception e)
            {
                Logger.GetGUILogger().Error("GetSignaturesInfo: ", e);
                viewer.ShowMessageBoxError(MessageBoxId.ALVAVEXPadError, e.Message);
				return;
            }
        }

        /// <summary>
        /// Returns 0 both when the file holds no signatures and when the pad raises an error.
        /// </summary>
        internal static int GetNumberOfSignatures(string FileName, Viewer viewer, PadConfiguration padConfiguration)
        {
            try
            {
                using (AlvavexPad pad = new AlvavexPad(_moduleName(viewer.NativeDllsPath)))
                {
                    InitProperties(pad, padConfiguration);

                    int num = 0;
                    pad.GetSignDataCount(FileName, out num);

                    return num;
                }
            }
            catch (System.Exception e)
            {
                Logger.GetGUILogger().Error("GetNumberOfSignatures: ", e);
                viewer.ShowMessageBoxError(MessageBoxId.ALVAVEXPadError, e.Message);
				return 0;
            }
        }
    }
}
