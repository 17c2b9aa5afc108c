/*
 * Loads persisted settings and viewer state into the options dialog's controls in the constructor.
 * On OK, btnOK_Click writes the control values back to Settings.Default, the Viewer, the registry
 * and the signature-pad configuration store. Signature-pad settings go through ProvidersMap, which
 * maps the displayed provider names to API identifiers. LoadPadSettings and SavePadSettings share
 * m_ActivePadConfiguration, so the configuration saved is the one loaded for the provider shown in
 * cmbSignPadApi. Several combo boxes are filled in a fixed item order, and the load and save code
 * rely on the same indices. After the dialog closes, callers read LanguageChanged and
 * ActivePadConfiguration.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Security.Principal;
using System.Windows.Forms;
using Alvavex.EvteVia.Properties;
using Alvavex.EvteVia.Utils;

namespace Alvavex.EvteVia
{
    public partial class GlobalOptions : Form
    {
        /// <summary>
        /// Stays true while the constructor fills the controls, and is cleared once checkBoxCenter
        /// is set. The multicore, scaling and OCR controls are filled after it turns false.
        /// </summary>
        private bool bInit = true;
        /// <summary>
        /// Keys are the localized display strings shown in cmbSignPadApi, and values are the API
        /// identifiers stored in Settings.SignPadAPI and passed to PadConfigurationManager. A
        /// NameValueCollection indexer returns null for a key it does not hold. Adding an existing
        /// key appends the value comma-separated instead of adding a second entry.
        /// </summary>
        private NameValueCollection ProvidersMap = new NameValueCollection();

        /// <summary>
        /// The viewer is stored before any control is read, because the constructor later takes
        /// quality, center, zoom and OCR state from it.
        /// </summary>
        public GlobalOptions(Viewer viewer)
        {
            _viewer = viewer;

            InitializeComponent();

            CheckRegistryAndSetFileAssociations();

            m_Email.Text = Settings.Default.EMail;
            m_SMTPServer.Text = Settings.Default.SMTPServer;
            m_SMTPServer.Text = Settings.Default.SMTPServer;
            m_SMTPUserName.Text = Settings.Default.SMTPUser;
            m_SMTPPassword.Text = Settings.Default.SMTPPassword;
            m_UseWinCredentials.Checked = Settings.Default.SMTPUseWinCredentials;

            // The handler is attached only after the initial Checked assignment, so loading the
            // value does not set _sameInstanceChanged. Only a user toggle does.
            checkBoxInstance.Checked = viewer.SameInstance;
            checkBoxInstance.CheckedChanged += checkBoxInstance_CheckedChanged;

            // With Windows credentials the user name and password boxes are only disabled. Their
            // loaded text is still written back to Settings in btnOK_Click.
            if (m_UseWinCredentials.Checked)
            {
                m_SMTPUserName.Enabled = false;
                m_SMTPPassword.Enabled = false;
            }

            // m_CurrentLanguage keeps the language as it was when the dialog opened, and
            // btnOK_Click compares against it to set m_LanguageChanged. Any code other than "de",
            // "en" or "fr", including an empty one, checks the German button.
            m_CurrentLanguage = Settings.Default.Language;
            switch (m_CurrentLanguage)
            {
                case "de":
                    rbGerman.Checked = true;
                    break;
                case "en":
                    rbEnglish.Checked = true;
                    break;
                case "fr":
                    rbFrensh.Checked = true;
                    break;
                default:
                    rbGerman.Checked = true;
                    break;
            }

            // Lower-casing makes the match case-insensitive. Any value other than "daily" or
            // "every start" selects manual, and btnOK_Click writes "on request" for it.
            autoupdate = Settings.Default.CheckForUpdates.ToLower();
            switch (autoupdate)
            {
                case "daily":
                    rbDaily.Checked = true;
                    break;
                case "every start":
                    rbEveryStart.Checked = true;
                    break;
                default:
                    rbManual.Checked = true;
                    break;
            }

            // These boxes show the real installed state, not a stored setting. btnOK_Click queries
            // the installer again and acts only where the box now differs.
            checkBoxIE.Checked = PluginsInstaller.IsIEPluginInstalled();
            checkBoxFirefox.Checked = PluginsInstaller.IsFireFoxPluginInstalled();

            ComponentResourceManager resources = new ComponentResourceManager(typeof(GlobalOptions));
            // AllKeys returns keys in the order they were added, so this sequence fixes the order
            // of the items in cmbSignPadApi.
            this.ProvidersMap.Add(Properties.Resources.ProviderNone, "Kein");
            this.ProvidersMap.Add(Properties.Resources.ProviderStepOver, "StepOver");
            this.ProvidersMap.Add(Properties.Resources.ProviderSignotec, "signotec");
            this.ProvidersMap.Add(Properties.Resources.ProviderSigmaOmega, "signotec-signpad");
            this.ProvidersMap.Add(Properties.Resources.ProviderSoftpro, "softpro");

            cmbSignPadApi.Items.AddRange(ProvidersMap.AllKeys);

            // Item order matters: index 0 is a PKCS12 file, 1 is self-signed and 2 is certificate
            // storage. LoadPadSettings and SavePadSettings use these indices.
            this.comboBoxCertificate.Items.Add(Properties.Resources.UsePKCS12Certificate);
            this.comboBoxCertificate.Items.Add(Properties.Resources.GenerateSelfSignedCertificate);
            this.comboBoxCertificate.Items.Add(Properties.Resources.SelectCertificateFromStorage);

            // Reverse lookup from the stored API identifier to its display key, using an ordinal
            // case-sensitive comparison. For example, a stored "softpro" selects the
            // ProviderSoftpro text. An unknown or empty identifier keeps ProviderNone.
            string activeKey = Properties.Resources.ProviderNone;
            foreach (string key in this.ProvidersMap.Keys)
            {
                if (this.ProvidersMap[key] == Properties.Settings.Default.SignPadAPI)
                {
                    activeKey = key;
                    break;
                }
            }
            // Setting Text selects the matching item. This must happen before LoadPadSettings,
            // which reads cmbSignPadApi.Text back through ProvidersMap.
            cmbSignPadApi.Text = activeKey;

            LoadPadSettings();


            checkBoxAnnots.Checked = _viewer.AnnotationSaveType == AnnotationSaveType.SaveIntoPdf;
            toggleButtonDefaultLinks.Pressed = true;

            // Text quality comes from the viewer, while image quality comes from Settings. A value
            // outside Low, Medium and High leaves every radio button in its group unchecked.
            switch (_viewer.TextQuality)
            {
                case RenderQuality.Low:
                    rbTextQualityDraft.Checked = true;
                    break;
                case RenderQuality.Medium:
                    rbTextQualityNormal.Checked = true;
                    break;
                case RenderQuality.High:
                    rbTextQualityHigh.Checked = true;
                    break;
                default:
                    break;
            }

            switch (Settings.Default.ImageQuality)
            {
                case RenderQuality.Low:
                    rbImageQualityDraft.Checked = true;
                    break;
                case RenderQuality.Medium:
                    rbImageQualityNormal.Checked = true;
                    break;
                case RenderQuality.High:
                    rbImageQualityHigh.Checked = true;
                    break;
                default:
                    break;
            }

            // Refreshes both preview images to match the radio buttons just set. With nothing
            // checked, they fall to the low-quality image.
            TQChanged();
            IQChanged();

            comboBoxTheme.Items.Add(Properties.Resources.ThemeOffice);
            comboBoxTheme.Items.Add(Properties.Resources.ThemeBlue);
            comboBoxTheme.Items.Add(Properties.Resources.ThemeSilver);
            comboBoxTheme.Items.Add(Properties.Resources.ThemeBlack);
            comboBoxTheme.Items.Add(Properties.Resources.ThemeBlue2010);
            comboBoxTheme.Items.Add(Properties.Resources.ThemeSilver2010);
            comboBoxTheme.Items.Add(Properties.Resources.ThemeBlack2010);
            // The index is applied only when it is below the seven items added above. Otherwise
            // the theme combo keeps no selection.
            if ((int)Settings.Default.ThemeType < comboBoxTheme.Items.Count)
            {
                comboBoxTheme.SelectedIndex = (int)Settings.Default.ThemeType;
            }

            comboBoxThumblist.Items.Add(Properties.Resources.ThumbListNotOnStart);
            comboBoxThumblist.Items.Add(Properties.Resources.ThumbListOnStart);
            comboBoxThumblist.Items.Add(Properties.Resources.ThumbListLastState);
            // There is no bounds check here, so the stored value has to be 0, 1 or 2 to match the
            // three items.
            comboBoxThumblist.SelectedIndex = (int)Settings.Default.ThumbListViewOnStart;

            checkBoxCenter.Checked = _viewer.CenterMode == CenterMode.Middle;
            bInit = false;

            checkBoxMulticore.Checked = _viewer.MulticoreUsage;

            // The three mode items come first, then one item per zoom factor. Item i+3 therefore
            // stands for m_ZoomVisibleFaktors[i]. SaveZoomSettings reverses this mapping.
            comboBoxScaling.Items.Clear();
            comboBoxScaling.Items.Add(Properties.Resources.Automatic);
            comboBoxScaling.Items.Add(Properties.Resources.PageWidth);
            comboBoxScaling.Items.Add(Properties.Resources.PageHeight);

            for (int i = 0; i < Viewer.m_ZoomVisibleFaktorsNum; i++)
            {
                comboBoxScaling.Items.Add(ViewerFrame.m_ZoomVisibleFaktors[i] + "%");
            }

            if (_viewer.PageScaleModeStart == PageScaleMode.Automatic)
            {
                comboBoxScaling.SelectedIndex = 0;
            }
            else if (_viewer.PageScaleModeStart == PageScaleMode.FitWidth)
            {
                comboBoxScaling.SelectedIndex = 1;
            }
            else if (_viewer.PageScaleModeStart == PageScaleMode.FitHeight)
            {
                comboBoxScaling.SelectedIndex = 2;
            }
            else if (_viewer.PageScaleModeStart == PageScaleMode.FixedZoom)
            {
                // ZoomFactorStart is a fraction (1.0 is 100%) and the table is in percent, hence
                // the division by 100. Because prevZoomFactor stays 0, the loop picks the first
                // entry whose factor/100 is at least the start zoom, provided that zoom is
                // positive. If the table held 50, 75, 100 and the start zoom were 0.8, entry 2
                // (100%) would match, giving item 5.
                float prevZoomFactor = 0.0f;
                bool bFinded = false;
                for (int i = 0; i < Viewer.m_ZoomVisibleFaktorsNum; i++)
                {
                    if ((_viewer.ZoomFactorStart > prevZoomFactor) && (_viewer.ZoomFactorStart <= (ViewerFrame.m_ZoomVisibleFaktors[i] / 100.0f)))
                    {
                        comboBoxScaling.SelectedIndex = i + 3;
                        bFinded = true;
                        break;
                    }
                }

                // If no entry matched, meaning the zoom is above every table value or not
                // positive, the last item is selected.
                if (bFinded == false)
                {
                    comboBoxScaling.SelectedIndex = comboBoxScaling.Items.Count - 1;
                }
            }
            else
            {
                // Any other scale mode shows item 1, page width.
                comboBoxScaling.SelectedIndex = 1;
            }

            // The language list comes from a resource split on CRLF and needs at least three
            // lines. Item 0 stands for the viewer language, 1 for English and 2 for German,
            // matching the switch in btnOK_Click.
            if (_viewer.OcrInstalled)
            {
                checkBoxOcr.Enabled = true;
                checkBoxOcr.Checked = _viewer.OcrEnabled;
                string[] strLanguages = Resources.OcrLanguageOptions.Split(new string[] { "\r\n" }, StringSplitOptions.None);
                comboBoxOcr.Items.Add(strLanguages[0]);
                comboBoxOcr.Items.Add(strLanguages[1]);
                comboBoxOcr.Items.Add(strLanguages[2]);
                switch (_viewer.OcrLanguage)
                {
                    case OcrDictionaryLanguage.English:
                        comboBoxOcr.Text = comboBoxOcr.Items[1].ToString();
                        comboBoxOcr.SelectedIndex = 1;
                        break;
                    case OcrDictionaryLanguage.German:
                        comboBoxOcr.Text = comboBoxOcr.Items[2].ToString();
                        comboBoxOcr.SelectedIndex = 2;
                        break;
                    case OcrDictionaryLanguage.ViewerLanguage:
                    default:
                        comboBoxOcr.Text = comboBoxOcr.Items[0].ToString();
                        comboBoxOcr.SelectedIndex = 0;
                        break;
                }
            }
            else
            {
                // Without OCR the box is unchecked and the combo left empty. btnOK_Click then
                // writes OcrEnabled false, and SelectedIndex -1 falls to ViewerLanguage.
                checkBoxOcr.Enabled = false;
                checkBoxOcr.Checked = false;
                comboBoxOcr.Enabled = false;
            }

        }

        /// <summary>
        /// Read by btnOK_Click, so SameInstance is written to the viewer only when the user changed
        /// it.
        /// </summary>
        private void checkBoxInstance_CheckedChanged(object sender, EventArgs e)
        {
            _sameInstanceChanged = true;
        }

        /// <summary>
        /// Image keys follow the checked radio button. When neither high nor normal is checked, the
        /// low image is used, which also covers no selection at all.
        /// </summary>
        private void TQChanged()
        {
            if (rbTextQualityHigh.Checked)
            {
                picTextQuality.Image = imageList.Images["tqh"];
            }
            else if (rbTextQualityNormal.Checked)
            {
                picTextQuality.Image = imageList.Images["tqm"];
            }
            else
            {
                picTextQuality.Image = imageList.Images["tql"];
            }
        }

        private void IQChanged()
        {
            if (rbImageQualityHigh.Checked)
            {
                picImageQuality.Image = imageList.Images["iqh"];
            }
            else if (rbImageQualityNormal.Checked)
            {
                picImageQuality.Image = imageList.Images["iqm"];
            }
            else
            {
                picImageQuality.Image = imageList.Images["iql"];
            }
        }

        /// <summary>
        /// Resolves the displayed provider to its API identifier and fills the pad controls from
        /// that provider's configuration. When the identifier is "Kein", it hides the pad panel and
        /// clears m_ActivePadConfiguration instead. SavePadSettings writes to the object loaded
        /// here.
        /// </summary>
        private void LoadPadSettings()
        {
            string padApi = this.ProvidersMap[cmbSignPadApi.Text];
            bool hasApiSelected = padApi != "Kein";

            this.panelPadSettings.Visible = hasApiSelected;

            if (hasApiSelected)
            {
                this.m_ActivePadConfiguration = PadConfigurationManager.GetConfiguration(padApi);

                // The softpro provider uses its own panel. The license boxes and label6 and label4
                // are shown only for the other providers.
                bool isSoftPro = padApi == "softpro";
                this.tbSignPadSoftwareLicense.Visible = !isSoftPro;
                this.tbSignPadHardwareLicense.Visible = !isSoftPro;
                this.label6.Visible = !isSoftPro;
                this.label4.Visible = !isSoftPro;
                this.panelSoftPro.Visible = isSoftPro;

                if (!isSoftPro)
                {
                    this.tbSignPadHardwareLicense.Text = (string)m_ActivePadConfiguration.Properties["HardwareLicense"];
                    this.tbSignPadSoftwareLicense.Text = (string)m_ActivePadConfiguration.Properties["SignApiLicense"];
                }
                else
                {
                    this.panelSoftPro.BringToFront();
                    // A stored Method of "3" selects combo index 0 and disables the hash
                    // algorithm. Any other value, including a missing one, selects index 1.
                    // SavePadSettings writes "3" for index 0 and "2" for index 1, so the choice
                    // round-trips.
                    bool methodDigested = "3" != (string)m_ActivePadConfiguration.Properties["Method"];

                    this.comboBoxMethod.SelectedIndex = methodDigested ? 1 : 0;
                    this.comboBoxDetachedHashAlgorithm.Enabled = methodDigested;

                    if (methodDigested)
                    {
                        string hashAlgorithm = (string)m_ActivePadConfiguration.Properties["DetachedHashAlgorithm"];
                        // "2" maps to index 1 and anything else to index 0. On save, index 1
                        // writes "2" and index 0 writes "1".
                        switch (hashAlgorithm)
                        {
                            case "2":
                                this.comboBoxDetachedHashAlgorithm.SelectedIndex = 1;
                                break;
                            default:
                                this.comboBoxDetachedHashAlgorithm.SelectedIndex = 0;
                                break;
                        }
                    }

                    // Convert.ToInt32 returns 0 for a null string and throws on non-numeric text.
                    // Values above 1 collapse to combo index 2, which SavePadSettings writes back
                    // as 4. A stored "4" thus shows index 2 and saves as "4" again. The key-file
                    // button is enabled only for mode 0.
                    int biometricEncryptionMode = Convert.ToInt32((string)m_ActivePadConfiguration.Properties["BiometricEncryption"]);
                    if (biometricEncryptionMode > 1) biometricEncryptionMode = 2;

                    this.comboBoxBiometricEncryption.SelectedIndex = biometricEncryptionMode;
                    this.buttonOpenBeKey.Enabled = biometricEncryptionMode == 0;
                    this.textBoxBiometricKeyPath.Text = (string)m_ActivePadConfiguration.Properties["BiometricKeyPath"];

                    // The certificate source is derived from stored keys. A non-empty file name
                    // means PKCS12 (index 0). Otherwise, a SelectCertificate other than "0",
                    // including a missing one, means storage (index 2), and "0" means self-signed
                    // (index 1).
                    string pkcs12CertificateFile = (string)m_ActivePadConfiguration.Properties["PrivateCertificateFilename"];
                    if (!string.IsNullOrEmpty(pkcs12CertificateFile))
                    {
                        this.comboBoxCertificate.SelectedIndex = 0;
                        this.textBoxCertificate.Text = pkcs12CertificateFile;
                        this.textBoxCertificatePassword.Text = (string)m_ActivePadConfiguration.Properties["PrivatePassword"];
                    }
                    else
                    {
                        if ("0" != (string)m_ActivePadConfiguration.Properties["SelectCertificate"])
                        {
                            this.comboBoxCertificate.SelectedIndex = 2;
                        }
                        else
                        {
                            this.comboBoxCertificate.SelectedIndex = 1;
                        }
                    }

                    // Applied only when present. The parsed number must lie within the
                    // NumericUpDown's Minimum and Maximum, or setting Value throws.
                    if (!string.IsNullOrEmpty((string)m_ActivePadConfiguration.Properties["GenerateKeyPair"]))
                    {
                        this.numericUpDownGenerateKeyPair.Value = Convert.ToInt32((string)m_ActivePadConfiguration.Properties["GenerateKeyPair"]);
                    }
                    this.textBoxCommonName.Text = (string)m_ActivePadConfiguration.Properties["CommonName"];
                    this.textBoxCountry.Text = (string)m_ActivePadConfiguration.Properties["Country"];
                    this.textBoxLocality.Text = (string)m_ActivePadConfiguration.Properties["Locality"];
                    this.textBoxOrganization.Text = (string)m_ActivePadConfiguration.Properties["Organization"];
                    this.textBoxOrganizationUnit.Text = (string)m_ActivePadConfiguration.Properties["OrganizationUnit"];

                    // Runs after the certificate choice and the subject fields have been set from
                    // the configuration.
                    AjustCertificatePanels();

                    this.textBoxLocation.Text = (string)m_ActivePadConfiguration.Properties["Location"];
                    this.textBoxContactInfo.Text = (string)m_ActivePadConfiguration.Properties["ContactInfo"];
                    this.textBoxComment.Text = (string)m_ActivePadConfiguration.Properties["Comment"];
                }

                // Both signotec identifiers share the PrivateCertificateFilename and
                // PrivatePassword keys, edited through these boxes. For softpro, the same keys are
                // edited through textBoxCertificate and textBoxCertificatePassword instead.
                bool isSignotec = padApi == "signotec" || padApi == "signotec-signpad";
                if (isSignotec)
                {
                    this.tbPrivateCertificate.Text = (string)m_ActivePadConfiguration.Properties["PrivateCertificateFilename"];
                    this.tbPrivatePassword.Text = (string)m_ActivePadConfiguration.Properties["PrivatePassword"];
                }

                this.tbPrivateCertificate.Visible = isSignotec;
                this.tbPrivatePassword.Visible = isSignotec;
                this.label12.Visible = isSignotec;
                this.label13.Visible = isSignotec;
                this.bFileOpen.Visible = isSignotec;

            }
            else
            {
                // With no provider, ActivePadConfiguration returns null to callers.
                this.m_ActivePadConfiguration = null;
                this.panelSoftPro.Visible = false;
            }
        }

        /// <summary>
        /// Always stores the selected identifier in Settings, including "Kein", but writes a pad
        /// configuration only for a real provider. It relies on m_ActivePadConfiguration having
        /// been loaded by LoadPadSettings for the provider now shown. Settings.Default.Save is left
        /// to btnOK_Click.
        /// </summary>
        private void SavePadSettings()
        {
            string padApi = this.ProvidersMap[cmbSignPadApi.Text];
            Properties.Settings.Default.SignPadAPI = padApi;
            if (padApi != "Kein")
            {
                if (padApi == "softpro")
                {
                    // These three values are written on every softpro save, regardless of any
                    // control.
                    m_ActivePadConfiguration.Properties["RenderSignature"] = "1";
                    m_ActivePadConfiguration.Properties["Font"] = "Helvetica";
                    m_ActivePadConfiguration.Properties["Filter"] = "Adobe.PPKLite";

                    if (comboBoxMethod.SelectedIndex == 0)
                    {
                        m_ActivePadConfiguration.Properties["Method"] = "3";
                        m_ActivePadConfiguration.Properties["DetachedHashAlgorithm"] = "";
                    }
                    else
                    {
                        m_ActivePadConfiguration.Properties["Method"] = "2";
                        if (comboBoxDetachedHashAlgorithm.SelectedIndex == 1)
                        {
                            m_ActivePadConfiguration.Properties["DetachedHashAlgorithm"] = "2";
                        }
                        else
                        {
                            m_ActivePadConfiguration.Properties["DetachedHashAlgorithm"] = "1";
                        }
                    }

                    // Combo indices 0 and 1 are stored as is, and index 2 is stored as 4, the
                    // inverse of the collapse in LoadPadSettings. The key path is kept only for
                    // mode 0 and cleared otherwise.
                    int biometricEncryptionMode = comboBoxBiometricEncryption.SelectedIndex;
                    if (biometricEncryptionMode > 1) biometricEncryptionMode = 4;
                    m_ActivePadConfiguration.Properties["BiometricEncryption"] = biometricEncryptionMode.ToString();
                    if (biometricEncryptionMode == 0)  // Key File
                    {
                        m_ActivePadConfiguration.Properties["BiometricKeyPath"] = this.textBoxBiometricKeyPath.Text;
                    }
                    else
                    {
                        m_ActivePadConfiguration.Properties["BiometricKeyPath"] = "";
                    }


                    // Each branch clears the keys of the other choices so the next LoadPadSettings
                    // derives the same choice. Storage clears the file name and sets
                    // SelectCertificate "3", which loads back as index 2. Only the self-signed
                    // branch writes the subject fields. With no selection (-1), no certificate key
                    // changes.
                    switch (this.comboBoxCertificate.SelectedIndex)
                    {
                        case 0:  // use own cert
                            m_ActivePadConfiguration.Properties["PrivateCertificateFilename"] = this.textBoxCertificate.Text;
                            m_ActivePadConfiguration.Properties["PrivatePassword"] = this.textBoxCertificatePassword.Text;
                            m_ActivePadConfiguration.Properties["SelectCertificate"] = "0";
                            m_ActivePadConfiguration.Properties["GenerateKeyPair"] = "";
                            break;
                        case 1:  // self-signed
                            m_ActivePadConfiguration.Properties["PrivateCertificateFilename"] = "";
                            m_ActivePadConfiguration.Properties["PrivatePassword"] = "";
                            m_ActivePadConfiguration.Properties["SelectCertificate"] = "0";
                            m_ActivePadConfiguration.Properties["GenerateKeyPair"] = this.numericUpDownGenerateKeyPair.Value.ToString();
                            m_ActivePadConfiguration.Properties["CommonName"] = this.textBoxCommonName.Text;
                            m_ActivePadConfiguration.Properties["Country"] = this.textBoxCountry.Text;
                            m_ActivePadConfiguration.Properties["Locality"] = this.textBoxLocality.Text;
                            m_ActivePadConfiguration.Properties["Organization"] = this.textBoxOrganization.Text;
                            m_ActivePadConfiguration.Properties["OrganizationUnit"] = this.textBoxOrganizationUnit.Text;
                            break;
                        case 2:  // use cert from storage
                            m_ActivePadConfiguration.Properties["PrivateCertificateFilename"] = "";
                            m_ActivePadConfiguration.Properties["PrivatePassword"] = "";
                            m_ActivePadConfiguration.Properties["SelectCertificate"] = "3";
                            m_ActivePadConfiguration.Properties["GenerateKeyPair"] = "";
                            break;
                    }

                    m_ActivePadConfiguration.Properties["Location"] = this.textBoxLocation.Text;
                    m_ActivePadConfiguration.Properties["ContactInfo"] = this.textBoxContactInfo.Text;
                    m_ActivePadConfiguration.Properties["Comment"] = this.textBoxComment.Text;
                }
                else
                {
                    m_ActivePadConfiguration.Properties["SignApiLicense"] = this.tbSignPadSoftwareLicense.Text;
                    m_ActivePadConfiguration.Properties["HardwareLicense"] = this.tbSignPadHardwareLicense.Text;
                }

                bool isSignotec = padApi == "signotec" || padApi == "signotec-signpad";
                if (isSignotec)
                {
                    m_ActivePadConfiguration.Properties["PrivateCertificateFilename"] = this.tbPrivateCertificate.Text;
                    m_ActivePadConfiguration.Properties["PrivatePassword"] = this.tbPrivatePassword.Text;
                }

                // Hands the edited configuration to PadConfigurationManager for persistence.
                PadConfigurationManager.SaveConfiguration(m_ActivePadConfiguration);
            }
        }


        /// <summary>
        /// Writes the dialog state in order: file associations, e-mail, language, update policy,
        /// signature pad and zoom into Settings, then saves Settings. After that it records the
        /// language change, installs or removes browser plugins, and pushes view and OCR options to
        /// the viewer. Setting DialogResult at the end closes a modal dialog with OK.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // For each extension, the registry is changed only when the checkbox state differs
            // from the stored setting. Unchanged associations cause no registry writes.
            Settings.Default.ProofFileAssociationAtStart = IsProofFileAssociationAtStart;

            if (Settings.Default.PDFFileAssociation != IsPDFFileAssociation)
            {
                Settings.Default.PDFFileAssociation = IsPDFFileAssociation;
                if (IsPDFFileAssociation == true)
                {
                    RegistryUtils.CreateRegistryEntries(".pdf");
                }
                else
                {
                    RegistryUtils.RemoveRegistryEntryForExtension(".pdf");
                }
            }

            if (Settings.Default.RTFFileAssociation != IsRTFFileAssociation)
            {
                Settings.Default.RTFFileAssociation = IsRTFFileAssociation;
                if (IsRTFFileAssociation == true)
                {
                    RegistryUtils.CreateRegistryEntries(".rtf");
                }
                else
                {
                    RegistryUtils.RemoveRegistryEntryForExtension(".rtf");
                }
            }

            if (Settings.Default.TIFFileAssociation != IsTIFFileAssociation)
            {
                Settings.Default.TIFFileAssociation = IsTIFFileAssociation;
                if (IsTIFFileAssociation == true)
                {
                    RegistryUtils.CreateRegistryEntries(".tif");
                }
                else
                {
                    RegistryUtils.RemoveRegistryEntryForExtension(".tif");
                }
            }

            if (Settings.Default.EMFFileAssociation != IsEMFFileAssociation)
            {
                Settings.Default.EMFFileAssociation = IsEMFFileAssociation;
                if (IsEMFFileAssociation == true)
                {
                    RegistryUtils.CreateRegistryEntries(".emf");
                }
                else
                {
                    RegistryUtils.RemoveRegistryEntryForExtension(".emf");
                }
            }

            if (Settings.Default.EMFFileAssociation != IsEMFFileAssociation)
            {
                Settings.Default.EMFFileAssociation = IsEMFFileAssociation;
                if (IsEMFFileAssociation == true)
                {
                    RegistryUtils.CreateRegistryEntries(".emf");
                }
                else
                {
                    RegistryUtils.RemoveRegistryEntryForExtension(".emf");
                }
            }

            if (Settings.Default.WMFFileAssociation != IsWMFFileAssociation)
            {
                Settings.Default.WMFFileAssociation = IsWMFFileAssociation;
                if (IsWMFFileAssociation == true)
                {
                    RegistryUtils.CreateRegistryEntries(".wmf");
                }
                else
                {
                    RegistryUtils.RemoveRegistryEntryForExtension(".wmf");
                }
            }


            // E-mail
            Settings.Default.SMTPServer = m_SMTPServer.Text;
            Settings.Default.SMTPUser = m_SMTPUserName.Text;
            Settings.Default.SMTPPassword = m_SMTPPassword.Text;
            Settings.Default.EMail = m_Email.Text;
            // Only a user toggle, recorded by checkBoxInstance_CheckedChanged, updates the viewer.
            if (_sameInstanceChanged == true)
            {
                _viewer.SameInstance = checkBoxInstance.Checked;
            }
            Settings.Default.SMTPUseWinCredentials = m_UseWinCredentials.Checked;


            // Language
            if (rbGerman.Checked)
            {
                Settings.Default.Language = "de";
            }
            else if (rbEnglish.Checked)
            {
                Settings.Default.Language = "en";
            }
            else if (rbFrensh.Checked)
            {
                Settings.Default.Language = "fr";
            }

            // Update
            if (rbDaily.Checked)
            {
                Settings.Default.CheckForUpdates = "daily";
            }
            else if (rbEveryStart.Checked)
            {
                Settings.Default.CheckForUpdates = "every start";
            }
            else
            {
                Settings.Default.CheckForUpdates = "on request";
            }

            // Signpad
            SavePadSettings();

            // ZoomScaling
            SaveZoomSettings();

            // Save settings
            try
            {
                Settings.Default.Save();
            }
            catch (Exception)
            {
            }

            // True when the saved language differs from the one loaded in the constructor. Callers
            // read it through LanguageChanged().
            m_LanguageChanged = Settings.Default.Language != m_CurrentLanguage;

            // Acts only when a plugin checkbox differs from the installed state. As administrator,
            // the plugin is installed or removed directly. Otherwise an argument string is built
            // for an elevated run, for example "-i ieplugin -u firefoxplugin " when IE is newly
            // checked and Firefox unchecked.
            if ((PluginsInstaller.IsIEPluginInstalled() != checkBoxIE.Checked) || (PluginsInstaller.IsFireFoxPluginInstalled() != checkBoxFirefox.Checked))
            {
                if (PluginsInstaller.IsAdmin() == true)
                {
                    if (PluginsInstaller.IsIEPluginInstalled() != checkBoxIE.Checked)
                    {
                        if (checkBoxIE.Checked == false)
                        {
                            PluginsInstaller.DeInstallIEPlugin();
                        }
                        else
                        {
                            PluginsInstaller.InstallIEPlugin();
                        }
                    }
                    if (PluginsInstaller.IsFireFoxPluginInstalled() != checkBoxFirefox.Checked)
                    {
                        if (checkBoxFirefox.Checked == false)
                        {
                            PluginsInstaller.DeInstallFireFoxPlugin();
                        }
                        else
                        {
                            PluginsInstaller.InstallFireFoxPlugin();
                        }
                    }
                }
                else
                {
                    string args = "";
                    if (PluginsInstaller.IsIEPluginInstalled() != checkBoxIE.Checked)
                    {
                        if (checkBoxIE.Checked == true) args += "-i ieplugin ";
                        else args += "-u ieplugin ";
                    }

                    if (PluginsInstaller.IsFireFoxPluginInstalled() != checkBoxFirefox.Checked)
                    {
                        if (checkBoxFirefox.Checked == true) args += "-i firefoxplugin ";
                        else args += "-u firefoxplugin ";
                    }

                    PluginsInstaller.RunEvteViaAsAdmin(args);
                }
            }


            // View
            _viewer.TextQuality = TextQuality;
            _viewer.ImageQuality = ImageQuality;
            if (checkBoxCenter.Checked)
            {
                _viewer.CenterMode = CenterMode.Middle;
            }
            else
            {
                _viewer.CenterMode = CenterMode.Left;
            }

            // OCR
            _viewer.OcrEnabled = checkBoxOcr.Checked;
            // Inverse of the OCR combo order set in the constructor. Index -1, meaning no
            // selection, also maps to ViewerLanguage.
            int index = comboBoxOcr.SelectedIndex;
            switch (index)
            {
                case 1:
                    _viewer.OcrLanguage = OcrDictionaryLanguage.English;
                    break;
                case 2:
                    _viewer.OcrLanguage = OcrDictionaryLanguage.German;
                    break;
                case 0:
                default:
                    _viewer.OcrLanguage = OcrDictionaryLanguage.ViewerLanguage;
                    break;
            }
            this.DialogResult = DialogResult.OK;
        }
        /// <summary>
        /// Inverse of the constructor's scaling mapping. Items 0 to 2 are modes, and item n from 3
        /// up sets a fixed zoom of m_ZoomVisibleFaktors[n-3]/100, so item 5 gives factor 2 divided
        /// by 100. It returns true on every path.
        /// </summary>
        private bool SaveZoomSettings()
        {
            if (comboBoxScaling.SelectedIndex == 0)
            {
                _viewer.PageScaleModeStart = PageScaleMode.Automatic;
            }
            else if (comboBoxScaling.SelectedIndex == 1)
            {
                _viewer.PageScaleModeStart = PageScaleMode.FitWidth;
            }
            else if (comboBoxScaling.SelectedIndex == 2)
            {
                _viewer.PageScaleModeStart = PageScaleMode.FitHeight;
            }
            else
            {
                _viewer.PageScaleModeStart = PageScaleMode.FixedZoom;
                _viewer.ZoomFactorStart = ViewerFrame.m_ZoomVisibleFaktors[comboBoxScaling.SelectedIndex - 3] / 100.0f;
            }

            return true;
        }

        /// <summary>
        /// False until btnOK_Click has run, since the field starts as the default bool.
        /// </summary>
        public bool LanguageChanged()
        {
            return m_LanguageChanged;
        }

        /// <summary>
        /// The configuration loaded for the provider at the last LoadPadSettings call. It is null
        /// when "Kein" was selected.
        /// </summary>
        public PadConfiguration ActivePadConfiguration
        {
            get
            {
                return this.m_ActivePadConfiguration;
            }
        }
    }
}
