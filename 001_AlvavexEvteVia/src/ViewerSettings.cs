/*
 * Turns the viewer's command-line words into settings, runs the one-off setup tasks they ask for,
 * and later pushes the settings into a viewer frame. Parse walks the arguments once; some options
 * act at once, such as file association, language, plugins and native-image generation, while
 * others only fill fields here. Each option meant for the frame sets a value together with a
 * matching changed flag, and SetArgs copies only flagged values, so anything not given on the
 * command line keeps the frame's own value. Tasks that need elevation are collected while parsing
 * when the process is not an administrator and handed over together in a single relaunch at the
 * end.
 */
namespace Alvavex.EvteVia
{
    using Microsoft.Win32;

    using System;
    using System.Diagnostics;
    using System.Drawing.Printing;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Text.RegularExpressions;

    internal class ViewerSettings
    {
        /// <summary>
        /// Each value field below that has a ...Changed partner is set through a property setter
        /// that also raises the flag. SetArgs reads the flag, not the value, to decide whether to
        /// overwrite the frame.
        /// </summary>
        private bool _enableStampEditor;
        private bool _enableStampEditorChanged;


        private bool _sameInstance;
        private bool _sameInstanceChanged;
        private bool _forceNewInstance;
        private bool _forceNewInstanceChanged;
        /// <summary>
        /// Filename, _prefetch and _print have no changed flag and no setter; only Parse writes
        /// them, and callers read them through the get-only properties.
        /// </summary>
        private string _filename = string.Empty;
        private bool _printerNameChanged;
        private string _printerName = string.Empty;
        private bool _readOnlyChanged;
        private bool _readOnly;
        private bool _prefetch;
        private bool _print;
        private bool _stampDirectoryChanged;
        private string _stampDirectory = string.Empty;

        /// <summary>
        /// This default only shows through the getter. The frame is given a save type only when the
        /// flag below has been set.
        /// </summary>
        AnnotationSaveType _annotationSaveType = AnnotationSaveType.SaveIntoAnno;
        bool _annotationSaveTypeChanged;
        /// <summary>
        /// Unlike the other options, the search text has no changed flag. SetArgs decides whether
        /// to pass it on by checking that the text is non-empty.
        /// </summary>
        private string _searchText = string.Empty;

        XfdfOrientation _xfdfInputOrientation;
        bool _xfdfInputOrientationChanged;

        bool _bringToFrontOnOpen;
        bool _bringToFrontOnOpenChanged;

        bool _readOnlyAnnotations;
        bool _readOnlyAnnotationsChanged;

        internal ViewerSettings()
        {
            // Seeded from the stored user setting, so the SameInstance setter can tell whether the
            // command line actually asks for something different.
            _sameInstance = Properties.Settings.Default.OpenInSameInstance;
        }
        internal bool ReadOnlyAnnotations
        {
            get { return _readOnlyAnnotations; }
            set
            {
                _readOnlyAnnotations = value;
                _readOnlyAnnotationsChanged = true;
            }
        }

        internal bool BringToFrontOnOpen
        {
            get { return _bringToFrontOnOpen; }
            set
            {
                _bringToFrontOnOpen = value;
                _bringToFrontOnOpenChanged = true;
            }
        }
        internal XfdfOrientation XfdfInputOrientation
        {
            get { return _xfdfInputOrientation; }
            set
            {
                _xfdfInputOrientation = value;
                _xfdfInputOrientationChanged = true;
            }
        }

        internal AnnotationSaveType AnnotationSaveType
        {
            get { return _annotationSaveType; }
            set
            {
                _annotationSaveType = value;
                _annotationSaveTypeChanged = true;
            }
        }
        internal string PrinterName
        {
            get
            {
                return this._printerName;
            }
            set
            {
                _printerName = value;
                this._printerNameChanged = true;
            }
        }
        internal string SearchText
        {
            get { return _searchText; }
            set { _searchText = value;
                
            }
        }

        internal string StampDirectory
        {
            get
            {
                return this._stampDirectory;
            }
            set
            {
                _stampDirectory = value;
                this._stampDirectoryChanged = true;
            }
        }
        internal bool ReadOnly
        {
            get
            {
                return this._readOnly;
            }
            set
            {
                _readOnly = value;
                this._readOnlyChanged = true;
            }
        }
        internal bool EnableStampEditor
        {
            get
            {
                return this._enableStampEditor;
            }
            set
            {
                _enableStampEditor = value;
                this._enableStampEditorChanged = true;
            }
        }
        internal bool SameInstance
        {
            get
            {
                return this._sameInstance;
            }
            set
            {
                // The flag is raised only when the value differs from the stored setting. For
                // example, SameInstance=true while the stored setting is already true leaves the
                // frame untouched.
                if (this._sameInstance != value)
                {
                    _sameInstance = value;
                    this._sameInstanceChanged = true;
                }
            }
        }
        internal bool ForceNewInstance
        {
            get
            {
                return this._forceNewInstance;
            }
            set
            {
                _forceNewInstance = value;
                this._forceNewInstanceChanged = true;
            }
        }
        internal string Filename
        {
            get
            {
                return _filename;
            }
        }
        internal bool Prefetch
        {
            get
            {
                return _prefetch;
            }
        }

        internal bool Print
        {
            get
            {
                return this._print;
            }
        }

        /// <summary>
        /// Copies every flagged setting into the frame or its viewer, then passes on a non-empty
        /// search text. It calls ApplySharedMemory last on every call, even when nothing was
        /// flagged, and it always returns true.
        /// </summary>
        internal bool SetArgs(ViewerFrame viewerFrame)
        {
            if (this._forceNewInstanceChanged)
            {
                viewerFrame.ForceNewInstance = this._forceNewInstance;
            }
            if (this._sameInstanceChanged)
            {
                viewerFrame.Viewer.SetSameInstanceInternal(this._sameInstance);
            }
            if (this._enableStampEditorChanged)
            {
                viewerFrame.EnableStampEditor = this._enableStampEditor;
            }
            if (this._readOnlyChanged)
            {
                viewerFrame.Viewer.ReadOnly = this._readOnly;
            }
            if (this._stampDirectoryChanged)
            {
                viewerFrame.Viewer.StampDirectory = this._stampDirectory;
            }
            if (this._printerNameChanged)
            {
                viewerFrame.Viewer.PrinterName = this._printerName;
            }
            if (this._annotationSaveTypeChanged)
            {
                viewerFrame.Viewer.AnnotationSaveType = this._annotationSaveType;
            }
            if (this._xfdfInputOrientationChanged)
            {
                viewerFrame.Viewer.XfdfInputOrientation = this._xfdfInputOrientation;
            }
            if (this._bringToFrontOnOpenChanged)
            {
                viewerFrame.BringToFrontOnOpen = this._bringToFrontOnOpen;
            }
            if (this._readOnlyAnnotationsChanged)
            {
                viewerFrame.Viewer.ReadOnlyAnnotations = this._readOnlyAnnotations;
            }

            if (!string.IsNullOrEmpty(this._searchText))
            {
                // The same text goes into both StartSearchText and SearchText.
                viewerFrame.Viewer.StartSearchText = this._searchText;
                viewerFrame.Viewer.SearchText = this._searchText;
            }

            viewerFrame.ApplySharedMemory();
            return true;
        }
        /// <summary>
        /// Queues native-image generation for a fixed list of assemblies, one ngen process at a
        /// time. Each identity is given by name, version, culture and public key token. Results are
        /// not checked and the method always returns true.
        /// </summary>
        bool DoNgen()
        {
            string netDirectory = RuntimeEnvironment.GetRuntimeDirectory();

            string version = "0.10.0.0";

            // Only the viewer's own assembly gets an /ExeConfig path, here the path of the running
            // executable; the resource and theme assemblies are installed without one.
            ExecuteNgenInstall("EvteVia", version, "neutral", "0c5bb9c27f351682", Process.GetCurrentProcess().MainModule.FileName);
            ExecuteNgenInstall("PriraRel.resources", version, "de", "18e8b0b7fe49774c", null);
            ExecuteNgenInstall("PriraRel.resources", version, "en", "18e8b0b7fe49774c", null);
            ExecuteNgenInstall("Elegant.Ui.Common.Theme.Office2007Black", "3.7.0.0", "neutral", "1b4c8c760558f169", null);
            ExecuteNgenInstall("Elegant.Ui.Common.Theme.Office2007Blue", "3.7.0.0", "neutral", "1b4c8c760558f169", null);
            ExecuteNgenInstall("Elegant.Ui.Common.Theme.Office2007Silver", "3.7.0.0", "neutral", "1b4c8c760558f169", null);
            ExecuteNgenInstall("Elegant.Ui.Common.Theme.Office2010Black", "3.7.0.0", "neutral", "1b4c8c760558f169", null);
            ExecuteNgenInstall("Elegant.Ui.Common.Theme.Office2010Blue", "3.7.0.0", "neutral", "1b4c8c760558f169", null);
            ExecuteNgenInstall("Elegant.Ui.Common.Theme.Office2010Silver", "3.7.0.0", "neutral", "1b4c8c760558f169", null);
            ExecuteNgenInstall("Elegant.Ui.Ribbon.Theme.Office2007Black", "3.7.0.0", "neutral", "1b4c8c760558f169", null);
            ExecuteNgenInstall("Elegant.Ui.Ribbon.Theme.Office2007Blue", "3.7.0.0", "neutral", "1b4c8c760558f169", null);
            ExecuteNgenInstall("Elegant.Ui.Ribbon.Theme.Office2007Silver", "3.7.0.0", "neutral", "1b4c8c760558f169", null);
            ExecuteNgenInstall("Elegant.Ui.Ribbon.Theme.Office2010Black", "3.7.0.0", "neutral", "1b4c8c760558f169", null);
            ExecuteNgenInstall("Elegant.Ui.Ribbon.Theme.Office2010Blue", "3.7.0.0", "neutral", "1b4c8c760558f169", null);
            ExecuteNgenInstall("Elegant.Ui.Ribbon.Theme.Office2010Silver", "3.7.0.0", "neutral", "1b4c8c760558f169", null);

            return true;
        }

        /// <summary>
        /// Removes native images by short assembly name only. This list is longer than the install
        /// list and also covers PriraRel, Elegant.Ui.Common, Elegant.Ui.Ribbon, ComodNet and
        /// log4net.
        /// </summary>
        bool DoNgenUninstall()
        {
            string netDirectory = RuntimeEnvironment.GetRuntimeDirectory();

            ExecuteNgenUninstall("EvteVia");
            ExecuteNgenUninstall("PriraRel");
            ExecuteNgenUninstall("PriraRel.resources");
            ExecuteNgenUninstall("Elegant.Ui.Common");
            ExecuteNgenUninstall("Elegant.Ui.Ribbon");
            ExecuteNgenUninstall("ComodNet");
            ExecuteNgenUninstall("log4net");
            ExecuteNgenUninstall("Elegant.Ui.Common.Theme.Office2007Black");
            ExecuteNgenUninstall("Elegant.Ui.Common.Theme.Office2007Blue");
            ExecuteNgenUninstall("Elegant.Ui.Common.Theme.Office2007Silver");
            ExecuteNgenUninstall("Elegant.Ui.Common.Theme.Office2010Black");
            ExecuteNgenUninstall("Elegant.Ui.Common.Theme.Office2010Blue");
            ExecuteNgenUninstall("Elegant.Ui.Common.Theme.Office2010Silver");
            ExecuteNgenUninstall("Elegant.Ui.Ribbon.Theme.Office2007Black");
            ExecuteNgenUninstall("Elegant.Ui.Ribbon.Theme.Office2007Blue");
            ExecuteNgenUninstall("Elegant.Ui.Ribbon.Theme.Office2007Silver");
            ExecuteNgenUninstall("Elegant.Ui.Ribbon.Theme.Office2010Black");
            ExecuteNgenUninstall("Elegant.Ui.Ribbon.Theme.Office2010Blue");
            ExecuteNgenUninstall("Elegant.Ui.Ribbon.Theme.Office2010Silver");

            return true;
        }

        /// <summary>
        /// Runs "ngen.exe uninstall &lt;name&gt;" from the current runtime's directory with no
        /// window and waits for it to finish. The exit code is ignored and the method always
        /// returns true.
        /// </summary>
        bool ExecuteNgenUninstall(string name)
        {
            Process proc = new Process();

            // The file name is appended directly to the runtime directory path with no separator
            // added here.
            proc.StartInfo.FileName = RuntimeEnvironment.GetRuntimeDirectory() + "ngen.exe";

            string str;
            str = "uninstall " + name;
            proc.StartInfo.Arguments = str;

            proc.StartInfo.UseShellExecute = false;
            proc.StartInfo.RedirectStandardOutput = true;
            proc.StartInfo.CreateNoWindow = true;
            proc.Start();
            proc.WaitForExit();

            proc.Dispose();
            return true;
        }

        /// <summary>
        /// Runs ngen with the fixed argument string "executeQueuedItems 3" and blocks until it
        /// exits. It always returns true.
        /// </summary>
        bool ExecuteNgenQueued()
        {
            Process proc = new Process();

            proc.StartInfo.FileName = RuntimeEnvironment.GetRuntimeDirectory() + "ngen.exe";

            String str;
            str = "executeQueuedItems 3";
            proc.StartInfo.Arguments = str;

            proc.StartInfo.UseShellExecute = false;
            proc.StartInfo.RedirectStandardOutput = true;
            proc.StartInfo.CreateNoWindow = true;
            proc.Start();
            proc.WaitForExit();

            proc.Dispose();
            return true;
        }
        /// <summary>
        /// Builds a quoted full assembly identity for "ngen install", adds an /ExeConfig switch
        /// only when a path is given, and waits for the process to finish.
        /// </summary>
        bool ExecuteNgenInstall(string name, string version, string culture, string token, string execonfig)
        {
            Process proc = new Process();

            proc.StartInfo.FileName = RuntimeEnvironment.GetRuntimeDirectory() + "ngen.exe";

            String str = "install \"" + name + ", Version=" + version + ", Culture=" + culture + ", PublicKeyToken=" + token + "\"";

            if (!string.IsNullOrEmpty(execonfig))
            {
                str = str + " /ExeConfig:\"" + execonfig + "\"";
            }
            
            proc.StartInfo.Arguments = str;

            proc.StartInfo.UseShellExecute = false;
            proc.StartInfo.CreateNoWindow = true;
            proc.Start();
            proc.WaitForExit();
            proc.Dispose();
            return true;
        }
        
        /// <summary>
        /// Makes a single pass over args, in which some options consume the words that follow them
        /// by advancing i. Words that name no option and are not consumed become the filename. The
        /// method returns true when it met a registration, language, plugin or ngen option, and
        /// false for a plain file open, even if that open carries -p or /a settings.
        /// </summary>
        internal bool Parse(string[] args)
        {
            bool bOption = false;
            // Checked once before the loop. Every branch that needs elevation tests this value
            // and, when the process is not an administrator, appends an equivalent option to
            // adminArguments.
            bool isAdmin = PluginsInstaller.IsAdmin();
            string adminArguments = "";
            for (int i = 0; i < args.Length; i++)
            {
                // Empty words are skipped here, so the index [0] checks further down never run on
                // args[i] itself.
                if (string.IsNullOrEmpty(args[i]))
                {
                    continue;
                }
                // Options are matched case-sensitively here with both '-' and '/' prefixes. -i, -a
                // and -u further down are lowercased first, so they match in any case.
                if (args[i].CompareTo("-reg") == 0 || args[i].CompareTo("/reg") == 0)
                {
                    if (isAdmin)
                    {
                        string extension = "";
                        if (i < args.Length - 1)
                        {
                            extension = args[i + 1];
                            // For "-reg .pdf", the extension is ".pdf" and i advances past it. For
                            // "-reg -p", the next word is itself an option, so the extension
                            // becomes "" and -p is still handled on the next pass.
                            if (extension[0] == '-' || extension[0] == '/')
                            {
                                extension = "";
                            }
                            else
                            {
                                i++;
                            }
                        }
                        RegistryUtils.CreateRegistryEntries(extension);
                        Viewer.SetDefaultAssociationInSettings(extension, true);
                        RegistryUtils.ChangeNotify();
                    }
                    else
                    {
                        // The following word is copied for the elevated run without a prefix check
                        // and i is not advanced, so that word is also looked at again by this
                        // loop.
                        if (i < args.Length - 1)
                        {
                            adminArguments += "-reg ";
                            adminArguments += args[i + 1];
                            adminArguments += " ";
                        }
                    }

                    bOption = true;
                }
                else if (args[i].CompareTo("-unreg") == 0 || args[i].CompareTo("/unreg") == 0)
                {
                    if (isAdmin)
                    {
                        RegistryUtils.UndoRegistryEntries();
                        Viewer.SetDefaultAssociationInSettings("", false);
                        RegistryUtils.ChangeNotify();
                    }
                    else
                    {
                        adminArguments += "-unreg ";
                    }
                    bOption = true;
                }
                else if (args[i].CompareTo("-lang") == 0 || args[i].CompareTo("/lang") == 0)
                {
                    // A language word is stored in the user settings, saved immediately and
                    // consumed. If -lang is the last word, nothing happens and bOption stays
                    // false.
                    if (i < args.Length - 1)
                    {
                        string lang = args[i + 1];
                        if (lang[0] == '-' || lang[0] == '/')
                        {
                            lang = "";
                        }
                        // set language as default language
                        else
                        {
                            Properties.Settings.Default.Language = lang;
                            try
                            {
                                // A failure to save is ignored. The new language remains in the
                                // in-memory settings for this run.
                                Properties.Settings.Default.Save();
                            }
                            catch (Exception)
                            {
                            }

                            i++;
                        }

                        bOption = true;
                    }
                }
                else if (args[i].CompareTo("-enablestampeditor") == 0 || args[i].CompareTo("/enablestampeditor") == 0)
                {
                    this.EnableStampEditor = true;
                }
                else if (args[i].CompareTo("-prefetch") == 0 || args[i].CompareTo("/prefetch") == 0)
                {
                    this._prefetch = true;
                }
                else if (args[i].CompareTo("-ngen") == 0 || args[i].CompareTo("/ngen") == 0)
                {
                    DoNgen();
                    return true; //done
                }
                else if (args[i].CompareTo("-ngenuninstall") == 0 || args[i].CompareTo("/ngenuninstall") == 0)
                {
                    DoNgenUninstall();
                    return true; //done
                }
                else if (args[i].CompareTo("-p") == 0 || args[i].CompareTo("/p") == 0)
                {
                    _print = true;
                }
                else if (args[i].CompareTo("-pt") == 0 || args[i].CompareTo("/pt") == 0)
                {
                    // Needs at least two more words. Each installed printer is compared, ignoring
                    // case, first with the next word and then with the one after it, and the first
                    // match found stops the search.
                    if (i + 2 <= args.Length - 1)
                    {
                        foreach (string printerName in PrinterSettings.InstalledPrinters)
                        {
                            // "-pt doc.pdf Office" with a printer named Office sets printer Office
                            // and filename doc.pdf and skips both words. "-pt Office doc.pdf" sets
                            // only the printer and skips one word, so doc.pdf becomes the filename
                            // on the next pass.
                            if (String.Equals(printerName, (args[i + 1]), StringComparison.CurrentCultureIgnoreCase))
                            {
                                this.PrinterName = args[i + 1];
                                i++;
                                break;
                            }
                            if (String.Equals(printerName, (args[i + 2]), StringComparison.CurrentCultureIgnoreCase))
                            {
                                this.PrinterName = args[i + 2];
                                this._filename = args[i + 1];
                                i += 2;
                                break;
                            }
                        }
                    }
                    // Printing is requested even when no printer name matched or there were too
                    // few words. Any words left unconsumed are then handled on later passes.
                    _print = true;
                }
                else if (args[i].ToLowerInvariant() == "-i" || args[i].ToLowerInvariant() == "/i")
                {
                    if (i < args.Length - 1)
                    {
                        if (args[i + 1][0] != '-' && args[i + 1][0] != '/')
                        {
                            i++;
                            if (args[i].ToLowerInvariant().CompareTo("ieplugin") == 0 && !PluginsInstaller.IsIEPluginInstalled())
                            {
                                if (isAdmin)
                                {
                                    PluginsInstaller.InstallIEPlugin();
                                }
                                else
                                {
                                    adminArguments += "-i ieplugin ";
                                }
                            }
                            else if (args[i].ToLowerInvariant().CompareTo("firefoxplugin") == 0 && !PluginsInstaller.IsFireFoxPluginInstalled())
                            {
                                if (isAdmin)
                                {
                                    PluginsInstaller.InstallFireFoxPlugin();
                                }
                                else
                                {
                                    adminArguments += "-i firefoxplugin ";
                                }
                            }
                        }
                    }
                    bOption = true;
                }
                else if (args[i].ToLowerInvariant() == "-a" || args[i].ToLowerInvariant() == "/a")
                {
                    // all those options come as /a name=value name=value name=value name=value

                    if (i < args.Length - 1)
                    {
                        bool continueLoop = true;
                        while ((i < (args.Length - 1)) && continueLoop == true)
                        {
                            // The pattern is not anchored, so it matches anywhere in the word, and
                            // the value ends at the first whitespace. "x ReadOnly=true" still
                            // yields the name ReadOnly and the value true.
                            Match m = Regex.Match(args[i + 1], @"([A-Za-z0-9]+)=(\S+)");

                            if (m.Success)
                            {
                                // The word is consumed before its name is checked. An unknown
                                // name=value word is therefore skipped, while a word that fails
                                // the pattern is left for the next pass.
                                i++;
                                string name = m.Groups[1].Value;
                                string value = m.Groups[2].Value;

                                switch (name)
                                {
                                    // AnnotationSaveType
                                    case "AnnotationSaveType":
                                        {
                                            try
                                            {
                                                // Names are matched exactly; any other value leaves
                                                // the save type and its flag unchanged.
                                                switch (value)
                                                {
                                                    case "SaveIntoXfdf":
                                                        this.AnnotationSaveType = AnnotationSaveType.SaveIntoXfdf;
                                                        break;
                                                    case "SaveIntoAnno":
                                                        this.AnnotationSaveType = AnnotationSaveType.SaveIntoAnno;
                                                        break;
                                                    case "SaveIntoPdf":
                                                        this.AnnotationSaveType = AnnotationSaveType.SaveIntoPdf;
                                                        break;
                                                }
                                            }
                                            catch (FormatException)
                                            {
                                            }
                                        }
                                        break;
                                    //SameInstance=true
                                    case "SameInstance":
                                        // Whatever Global.ParseBoolean returns is assigned. For
                                        // SameInstance the flag is raised only if the result
                                        // differs from the stored setting.
                                        this.SameInstance = (Global.ParseBoolean(value));
                                        break;
                                    //ForceNewInstance=true
                                    case "ForceNewInstance":
                                        this.ForceNewInstance = (Global.ParseBoolean(value));
                                        break;
                                    //ReadOnly=true
                                    case "ReadOnly":
                                        this.ReadOnly = (Global.ParseBoolean(value));
                                        break;

                                    // XfdfInputOrientation   TopLeft or BottomLeft
                                    case "XfdfInputOrientation":
                                        {
                                            try
                                            {
                                                // The comparison ignores case, so "topleft" and
                                                // "TopLeft" both match. Any other value changes
                                                // nothing.
                                                if (string.Compare(value, "TOPLEFT", true) == 0)
                                                {
                                                    this.XfdfInputOrientation = XfdfOrientation.TopLeft;
                                                }
                                                else if (string.Compare(value, "BOTTOMLEFT", true) == 0)
                                                {
                                                    this.XfdfInputOrientation = XfdfOrientation.BottomLeft;
                                                }
                                            }
                                            catch (FormatException)
                                            {
                                            }
                                        }
                                        break;
                                    //StampDirectory=[Directory]
                                    case "StampDirectory":
                                        {
                                            try
                                            {
                                                // Surrounding double quotes are stripped from both
                                                // ends before use.
                                                value = value.TrimEnd(new char[] { '"' });
                                                value = value.TrimStart(new char[] { '"' });

                                                // A directory that does not exist is silently
                                                // dropped, so neither the value nor its flag is set.
                                                if (Directory.Exists(value))
                                                {
                                                    this.StampDirectory = value;
                                                }
                                            }
                                            catch (FormatException)
                                            {
                                            }
                                        }
                                        break;

                                    //SearchText="Text to Search"
                                    case "SearchText":
                                        {
                                            try
                                            {
                                                value = value.TrimEnd(new char[] { '"' });
                                                value = value.TrimStart(new char[] { '"' });

                                                // An empty result, such as from SearchText="", is
                                                // stored but never reaches the viewer, because
                                                // SetArgs skips empty text.
                                                this.SearchText = value;
                                                
                                            }
                                            catch (FormatException)
                                            {
                                            }
                                        }
                                        break;

                                    //ReadOnlyAnnotations=true
                                    case "ReadOnlyAnnotations":
                                        this.ReadOnlyAnnotations = (Global.ParseBoolean(value));
                                        break;

                                    //BringToFront=true
                                    case "BringToFront":
                                        this.BringToFrontOnOpen = (Global.ParseBoolean(value));
                                        break;
                                    // An unknown name stops the /a run; the next word goes back to
                                    // the main loop.
                                    default:
                                        continueLoop = false;
                                        break;
                                }
                            }
                            else
                            {
                                continueLoop = false;
                            }
                        }//while
                    }
                }
                else if (args[i].ToLowerInvariant() == "-u" || args[i].ToLowerInvariant() == "/u")
                {
                    if (i < args.Length - 1)
                    {
                        if (args[i + 1][0] != '-' && args[i + 1][0] != '/')
                        {
                            i++;
                            if (args[i].ToLowerInvariant().CompareTo("ieplugin") == 0 && PluginsInstaller.IsIEPluginInstalled())
                            {
                                if (isAdmin)
                                {
                                    PluginsInstaller.DeInstallIEPlugin();
                                }
                                else
                                {
                                    adminArguments += "-u ieplugin ";
                                }
                            }
                            else if (args[i].ToLowerInvariant().CompareTo("firefoxplugin") == 0 && PluginsInstaller.IsFireFoxPluginInstalled())
                            {
                                if (isAdmin)
                                {
                                    PluginsInstaller.DeInstallFireFoxPlugin();
                                }
                                else
                                {
                                    adminArguments += "-u firefoxplugin ";
                                }
                            }
                        }
                    }
                    bOption = true;
                }
                else if (args[i][0] != '-' && (args[i][0] != '/' || File.Exists(args[i])))
                {
                    // Any word not starting with '-' or '/' that no option consumed is taken as
                    // the document to open; under Mono an absolute path starts with '/'.
                    this._filename = args[i];
                }
            }

            // All elevation-needing requests from this pass go out in a single relaunch. Nothing
            // is relaunched when the process is already an administrator or when no such option
            // was seen.
            if (!isAdmin && !string.IsNullOrEmpty(adminArguments))
            {
                PluginsInstaller.RunEvteViaAsAdmin(adminArguments);
            }

            return bOption;
        }

    }
}
