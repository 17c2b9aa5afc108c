namespace Alvavex.EvteVia
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using Elegant.Ui;
    using Alvavex.EvteVia.Controls;

    public partial class GlobalOptions : System.Windows.Forms.Form
    {

        void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GlobalOptions));
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.formFrameSkinner1 = new Elegant.Ui.FormFrameSkinner();
            this.colorDialog = new System.Windows.Forms.ColorDialog();
            this.navigationBar1 = new Elegant.Ui.NavigationBar();
            this.toggleButtonDefaultLinks = new Elegant.Ui.ToggleButton();
            this.toggleButtonPluginsSetup = new Elegant.Ui.ToggleButton();
            this.toggleButtonEMailSetup = new Elegant.Ui.ToggleButton();
            this.toggleButtonSignature = new Elegant.Ui.ToggleButton();
            this.toggleButtonLanguage = new Elegant.Ui.ToggleButton();
            this.toggleButtonViewOptions = new Elegant.Ui.ToggleButton();
            this.toggleButtonOcr = new Elegant.Ui.ToggleButton();
            this.toggleButtonBeta = new Elegant.Ui.ToggleButton();
            this.separator1 = new Elegant.Ui.Separator();
            this.toggleButtonAutoUpdate = new Elegant.Ui.ToggleButton();
            this.panelDefaultLinks = new Elegant.Ui.Panel();
            this.cbCheckDefaultLinks = new Elegant.Ui.CheckBox();
            this.label5 = new Elegant.Ui.Label();
            this.cbEMF = new Elegant.Ui.CheckBox();
            this.cbWMF = new Elegant.Ui.CheckBox();
            this.cbRTF = new Elegant.Ui.CheckBox();
            this.cbTIF = new Elegant.Ui.CheckBox();
            this.cbPDF = new Elegant.Ui.CheckBox();
            this.panelEMail = new Elegant.Ui.Panel();
            this.label8 = new Elegant.Ui.Label();
            this.m_SMTPServer = new Elegant.Ui.TextBox();
            this.label1 = new Elegant.Ui.Label();
            this.m_SMTPPassword = new Elegant.Ui.TextBox();
            this.label3 = new Elegant.Ui.Label();
            this.m_SMTPUserName = new Elegant.Ui.TextBox();
            this.label2 = new Elegant.Ui.Label();
            this.m_UseWinCredentials = new Elegant.Ui.CheckBox();
            this.m_Email = new Elegant.Ui.TextBox();
            this.labelEMail = new Elegant.Ui.Label();
            this.panelPlugins = new Elegant.Ui.Panel();
            this.checkBoxFirefox = new Elegant.Ui.CheckBox();
            this.checkBoxIE = new Elegant.Ui.CheckBox();
            this.labelPlgTitle = new Elegant.Ui.Label();
            this.pictureBox5 = new System.Windows.Forms.PictureBox();
            this.pictureBox6 = new System.Windows.Forms.PictureBox();
            this.panelAutoupdate = new Elegant.Ui.Panel();
            this.rbManual = new Elegant.Ui.RadioButton();
            this.rbEveryStart = new Elegant.Ui.RadioButton();
            this.rbDaily = new Elegant.Ui.RadioButton();
            this.label11 = new Elegant.Ui.Label();
            this.panelLanguage = new Elegant.Ui.Panel();
            this.label9 = new Elegant.Ui.Label();
            this.rbFrensh = new Elegant.Ui.RadioButton();
            this.rbEnglish = new Elegant.Ui.RadioButton();
            this.rbGerman = new Elegant.Ui.RadioButton();
            this.panelSignature = new Elegant.Ui.Panel();
            this.panelSoftPro = new Elegant.Ui.Panel();
            this.tabControlSoftPro = new Elegant.Ui.TabControl();
            this.tabPageMethod = new Elegant.Ui.TabPage();
            this.labelMethod = new Elegant.Ui.Label();
            this.labelDetachedHashAlgorithm = new Elegant.Ui.Label();
            this.comboBoxMethod = new Elegant.Ui.ComboBox();
            this.comboBoxDetachedHashAlgorithm = new Elegant.Ui.ComboBox();
            this.tabPageBE = new Elegant.Ui.TabPage();
            this.buttonOpenBeKey = new Elegant.Ui.Button();
            this.labelBE = new Elegant.Ui.Label();
            this.comboBoxBiometricEncryption = new Elegant.Ui.ComboBox();
            this.labelBiometricKeyPath = new Elegant.Ui.Label();
            this.textBoxBiometricKeyPath = new Elegant.Ui.TextBox();
            this.tabPageCertificate = new Elegant.Ui.TabPage();
            this.panel3 = new Elegant.Ui.Panel();
            this.textBoxOrganizationUnit = new Elegant.Ui.TextBox();
            this.labelOrganizationUnit = new Elegant.Ui.Label();
            this.textBoxOrganization = new Elegant.Ui.TextBox();
            this.labelOrganization = new Elegant.Ui.Label();
            this.textBoxLocality = new Elegant.Ui.TextBox();
            this.labelLocality = new Elegant.Ui.Label();
            this.textBoxCountry = new Elegant.Ui.TextBox();
            this.labelCountry = new Elegant.Ui.Label();
            this.textBoxCommonName = new Elegant.Ui.TextBox();
            this.labelGenerateKeyPair = new Elegant.Ui.Label();
            this.labelCommonName = new Elegant.Ui.Label();
            this.numericUpDownGenerateKeyPair = new Elegant.Ui.NumericUpDown();
            this.panel4 = new Elegant.Ui.Panel();
            this.buttonOpenCertFile = new Elegant.Ui.Button();
            this.textBoxCertificatePassword = new Elegant.Ui.TextBox();
            this.labelCertificatePassword = new Elegant.Ui.Label();
            this.textBoxCertificate = new Elegant.Ui.TextBox();
            this.labelCertificate = new Elegant.Ui.Label();
            this.comboBoxCertificate = new Elegant.Ui.ComboBox();
            this.tabPageSignature = new Elegant.Ui.TabPage();
            this.textBoxComment = new Elegant.Ui.TextBox();
            this.labelComment = new Elegant.Ui.Label();
            this.textBoxContactInfo = new Elegant.Ui.TextBox();
            this.labelContactInfo = new Elegant.Ui.Label();
            this.textBoxLocation = new Elegant.Ui.TextBox();
            this.labelLocation = new Elegant.Ui.Label();
            this.panelPadSettings = new Elegant.Ui.Panel();
            this.bFileOpen = new Elegant.Ui.Button();
            this.tbPrivatePassword = new Elegant.Ui.TextBox();
            this.label4 = new Elegant.Ui.Label();
            this.label13 = new Elegant.Ui.Label();
            this.tbSignPadSoftwareLicense = new Elegant.Ui.TextBox();
            this.tbPrivateCertificate = new Elegant.Ui.TextBox();
            this.label6 = new Elegant.Ui.Label();
            this.label12 = new Elegant.Ui.Label();
            this.tbSignPadHardwareLicense = new Elegant.Ui.TextBox();
            this.cmbSignPadApi = new Elegant.Ui.ComboBox();
            this.label7 = new Elegant.Ui.Label();
            this.label10 = new Elegant.Ui.Label();
            this.panelOcr = new Elegant.Ui.Panel();
            this.labelDictionary = new Elegant.Ui.Label();
            this.comboBoxOcr = new Elegant.Ui.ComboBox();
            this.checkBoxOcr = new Elegant.Ui.CheckBox();
            this.label15 = new Elegant.Ui.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panelViewOptions = new Elegant.Ui.Panel();
            this.checkBoxCenter = new Elegant.Ui.CheckBox();
            this.comboBoxScaling = new Elegant.Ui.ComboBox();
            this.label16 = new Elegant.Ui.Label();
            this.checkBoxInstance = new Elegant.Ui.CheckBox();
            this.label14 = new Elegant.Ui.Label();
            this.comboBoxThumblist = new Elegant.Ui.ComboBox();
            this.labelThumblist = new Elegant.Ui.Label();
            this.labelThemeSelection = new Elegant.Ui.Label();
            this.comboBoxTheme = new Elegant.Ui.ComboBox();
            this.groupBox2 = new Alvavex.EvteVia.Controls.ElegantGroupBox();
            this.rbImageQualityDraft = new Elegant.Ui.RadioButton();
            this.rbImageQualityNormal = new Elegant.Ui.RadioButton();
            this.picImageQuality = new System.Windows.Forms.PictureBox();
            this.rbImageQualityHigh = new Elegant.Ui.RadioButton();
            this.groupBox1 = new Alvavex.EvteVia.Controls.ElegantGroupBox();
            this.rbTextQualityDraft = new Elegant.Ui.RadioButton();
            this.rbTextQualityNormal = new Elegant.Ui.RadioButton();
            this.rbTextQualityHigh = new Elegant.Ui.RadioButton();
            this.picTextQuality = new System.Windows.Forms.PictureBox();
            this.panelBeta = new Elegant.Ui.Panel();
            this.checkBoxMulticore = new Elegant.Ui.CheckBox();
            this.checkBoxAnnots = new Elegant.Ui.CheckBox();
            this.panel2 = new Elegant.Ui.Panel();
            this.button2 = new Elegant.Ui.Button();
            this.button1 = new Elegant.Ui.Button();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.navigationBar1.SuspendLayout();
            this.panelDefaultLinks.SuspendLayout();
            this.panelEMail.SuspendLayout();
            this.panelPlugins.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).BeginInit();
            this.panelAutoupdate.SuspendLayout();
            this.panelLanguage.SuspendLayout();
            this.panelSignature.SuspendLayout();
            this.panelSoftPro.SuspendLayout();
            this.tabPageMethod.SuspendLayout();
            this.tabPageBE.SuspendLayout();
            this.tabPageCertificate.SuspendLayout();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownGenerateKeyPair)).BeginInit();
            this.panel4.SuspendLayout();
            this.tabPageSignature.SuspendLayout();
            this.panelPadSettings.SuspendLayout();
            this.panelOcr.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panelViewOptions.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picImageQuality)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picTextQuality)).BeginInit();
            this.panelBeta.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBox3
            // 
            resources.ApplyResources(this.pictureBox3, "pictureBox3");
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.TabStop = false;
            // 
            // pictureBox2
            // 
            resources.ApplyResources(this.pictureBox2, "pictureBox2");
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.TabStop = false;
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // formFrameSkinner1
            // 
            this.formFrameSkinner1.Form = this;
            // 
            // navigationBar1
            // 
            resources.ApplyResources(this.navigationBar1, "navigationBar1");
            this.navigationBar1.Controls.Add(this.toggleButtonDefaultLinks);
            this.navigationBar1.Controls.Add(this.toggleButtonPluginsSetup);
            this.navigationBar1.Controls.Add(this.toggleButtonEMailSetup);
            this.navigationBar1.Controls.Add(this.toggleButtonSignature);
            this.navigationBar1.Controls.Add(this.toggleButtonLanguage);
            this.navigationBar1.Controls.Add(this.toggleButtonViewOptions);
            this.navigationBar1.Controls.Add(this.toggleButtonOcr);
            this.navigationBar1.Controls.Add(this.toggleButtonBeta);
            this.navigationBar1.Controls.Add(this.separator1);
            this.navigationBar1.Controls.Add(this.toggleButtonAutoUpdate);
            this.navigationBar1.Id = "3a0d9928-aa0a-4627-b4e5-0de2f514982e";
            this.navigationBar1.Name = "navigationBar1";
            this.tableLayoutPanel1.SetRowSpan(this.navigationBar1, 2);
            this.navigationBar1.UseTabToNavigate = false;
            this.navigationBar1.WrapNavigation = false;
            // 
            // toggleButtonDefaultLinks
            // 
            resources.ApplyResources(this.toggleButtonDefaultLinks, "toggleButtonDefaultLinks");
            this.toggleButtonDefaultLinks.Id = "7bbaf2b5-23ae-4ccc-be8e-76522cf38eb2";
            this.toggleButtonDefaultLinks.Name = "toggleButtonDefaultLinks";
            this.toggleButtonDefaultLinks.RadioGroupName = "NavigationBarToggleButtons";
            this.toggleButtonDefaultLinks.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toggleButtonDefaultLinks.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toggleButtonDefaultLinks.PressedChanged += new System.EventHandler(this.toggleButtonDefaultLinks_PressedChanged);
            // 
            // toggleButtonPluginsSetup
            // 
            resources.ApplyResources(this.toggleButtonPluginsSetup, "toggleButtonPluginsSetup");
            this.toggleButtonPluginsSetup.Id = "313bec69-c945-4799-946e-604b2dfbac68";
            this.toggleButtonPluginsSetup.Name = "toggleButtonPluginsSetup";
            this.toggleButtonPluginsSetup.RadioGroupName = "NavigationBarToggleButtons";
            this.toggleButtonPluginsSetup.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toggleButtonPluginsSetup.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toggleButtonPluginsSetup.PressedChanged += new System.EventHandler(this.togglePluginsSetup_PressedChanged);
            // 
            // toggleButtonEMailSetup
            // 
            resources.ApplyResources(this.toggleButtonEMailSetup, "toggleButtonEMailSetup");
            this.toggleButtonEMailSetup.Id = "8ed965a7-1d54-43b0-9989-ada4a960b2ac";
            this.toggleButtonEMailSetup.Name = "toggleButtonEMailSetup";
            this.toggleButtonEMailSetup.RadioGroupName = "NavigationBarToggleButtons";
            this.toggleButtonEMailSetup.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toggleButtonEMailSetup.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toggleButtonEMailSetup.PressedChanged += new System.EventHandler(this.toggleButtonEMailSetup_PressedChanged);
            // 
            // toggleButtonSignature
            // 
            resources.ApplyResources(this.toggleButtonSignature, "toggleButtonSignature");
            this.toggleButtonSignature.Id = "38a2b9dd-7937-4ac2-a45c-6900d71e4e39";
            this.toggleButtonSignature.Name = "toggleButtonSignature";
            this.toggleButtonSignature.RadioGroupName = "NavigationBarToggleButtons";
            this.toggleButtonSignature.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toggleButtonSignature.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toggleButtonSignature.PressedChanged += new System.EventHandler(this.toggleButtonSignature_PressedChanged);
            // 
            // toggleButtonLanguage
            // 
            resources.ApplyResources(this.toggleButtonLanguage, "toggleButtonLanguage");
            this.toggleButtonLanguage.Id = "9e8bf428-3bea-428b-a861-4672632a16f1";
            this.toggleButtonLanguage.Name = "toggleButtonLanguage";
            this.toggleButtonLanguage.RadioGroupName = "NavigationBarToggleButtons";
            this.toggleButtonLanguage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toggleButtonLanguage.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toggleButtonLanguage.PressedChanged += new System.EventHandler(this.toggleButtonLanguage_PressedChanged);
            // 
            // toggleButtonViewOptions
            // 
            resources.ApplyResources(this.toggleButtonViewOptions, "toggleButtonViewOptions");
            this.toggleButtonViewOptions.Id = "af90a824-3bf9-49e0-8b74-c2bc0abe808b";
            this.toggleButtonViewOptions.Name = "toggleButtonViewOptions";
            this.toggleButtonViewOptions.RadioGroupName = "NavigationBarToggleButtons";
            this.toggleButtonViewOptions.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toggleButtonViewOptions.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toggleButtonViewOptions.PressedChanged += new System.EventHandler(this.toggleButtonViewOptions_PressedChanged);
            // 
            // toggleButtonOcr
            // 
            resources.ApplyResources(this.toggleButtonOcr, "toggleButtonOcr");
            this.toggleButtonOcr.Id = "1660e74c-17d5-45ae-83bb-afd026fb29c3";
            this.toggleButtonOcr.Name = "toggleButtonOcr";
            this.toggleButtonOcr.RadioGroupName = "NavigationBarToggleButtons";
            this.toggleButtonOcr.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toggleButtonOcr.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toggleButtonOcr.PressedChanged += new System.EventHandler(this.toggleButtonOcr_PressedChanged);
            // 
            // toggleButtonBeta
            // 
            resources.ApplyResources(this.toggleButtonBeta, "toggleButtonBeta");
            this.toggleButtonBeta.Id = "2cf333ac-e61b-4166-8ce8-11e734b3b120";
            this.toggleButtonBeta.Name = "toggleButtonBeta";
            this.toggleButtonBeta.RadioGroupName = "NavigationBarToggleButtons";
            this.toggleButtonBeta.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toggleButtonBeta.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toggleButtonBeta.PressedChanged += new System.EventHandler(this.toggleButtonBeta_PressedChanged);
            // 
            // separator1
            // 
            resources.ApplyResources(this.separator1, "separator1");
            this.separator1.Id = "46b3622e-b884-40c1-95ef-ab0bef76cef1";
            this.separator1.Name = "separator1";
            this.separator1.Orientation = Elegant.Ui.SeparatorOrientation.Horizontal;
            // 
            // toggleButtonAutoUpdate
            // 
            resources.ApplyResources(this.toggleButtonAutoUpdate, "toggleButtonAutoUpdate");
            this.toggleButtonAutoUpdate.Id = "c2d6c2ce-74bd-49ba-93d2-f66926711719";
            this.toggleButtonAutoUpdate.Name = "toggleButtonAutoUpdate";
            this.toggleButtonAutoUpdate.RadioGroupName = "NavigationBarToggleButtons";
            this.toggleButtonAutoUpdate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toggleButtonAutoUpdate.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toggleButtonAutoUpdate.PressedChanged += new System.EventHandler(this.toggleButtonAutoUpdate_PressedChanged);
            // 
            // panelDefaultLinks
            // 
            resources.ApplyResources(this.panelDefaultLinks, "panelDefaultLinks");
            this.panelDefaultLinks.Controls.Add(this.cbCheckDefaultLinks);
            this.panelDefaultLinks.Controls.Add(this.label5);
            this.panelDefaultLinks.Controls.Add(this.cbEMF);
            this.panelDefaultLinks.Controls.Add(this.cbWMF);
            this.panelDefaultLinks.Controls.Add(this.cbRTF);
            this.panelDefaultLinks.Controls.Add(this.cbTIF);
            this.panelDefaultLinks.Controls.Add(this.cbPDF);
            this.panelDefaultLinks.Id = "cf8aa600-44f4-4262-9bfe-dfe01632c662";
            this.panelDefaultLinks.Name = "panelDefaultLinks";
            // 
            // cbCheckDefaultLinks
            // 
            resources.ApplyResources(this.cbCheckDefaultLinks, "cbCheckDefaultLinks");
            this.cbCheckDefaultLinks.Id = "d26da9b8-9b08-40a5-a2f6-78a7ddc08231";
            this.cbCheckDefaultLinks.Name = "cbCheckDefaultLinks";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Id = "af381a36-520c-4396-8986-a2286aada45e";
            this.label5.Name = "label5";
            // 
            // cbEMF
            // 
            resources.ApplyResources(this.cbEMF, "cbEMF");
            this.cbEMF.Id = "ef78ec9d-2ebc-4a6a-91ff-5c05512666a3";
            this.cbEMF.Name = "cbEMF";
            this.cbEMF.RadioGroupName = "FORMAT";
            // 
            // cbWMF
            // 
            resources.ApplyResources(this.cbWMF, "cbWMF");
            this.cbWMF.Id = "309a6da0-5476-4e6f-b054-3e7b0b4f8f56";
            this.cbWMF.Name = "cbWMF";
            this.cbWMF.RadioGroupName = "FORMAT";
            // 
            // cbRTF
            // 
            resources.ApplyResources(this.cbRTF, "cbRTF");
            this.cbRTF.Id = "3c321170-ab8a-4f83-bcaf-388aefa085da";
            this.cbRTF.Name = "cbRTF";
            this.cbRTF.RadioGroupName = "FORMAT";
            // 
            // cbTIF
            // 
            resources.ApplyResources(this.cbTIF, "cbTIF");
            this.cbTIF.Id = "4ed77e08-b99a-438d-a9d8-d4515ddcea68";
            this.cbTIF.Name = "cbTIF";
            this.cbTIF.RadioGroupName = "FORMAT";
            // 
            // cbPDF
            // 
            resources.ApplyResources(this.cbPDF, "cbPDF");
            this.cbPDF.Id = "df356106-4c4d-458f-9171-e0460c3a65a2";
            this.cbPDF.Name = "cbPDF";
            this.cbPDF.RadioGroupName = "FORMAT";
            // 
            // panelEMail
            // 
            resources.ApplyResources(this.panelEMail, "panelEMail");
            this.panelEMail.Controls.Add(this.label8);
            this.panelEMail.Controls.Add(this.m_SMTPServer);
            this.panelEMail.Controls.Add(this.label1);
            this.panelEMail.Controls.Add(this.m_SMTPPassword);
            this.panelEMail.Controls.Add(this.label3);
            this.panelEMail.Controls.Add(this.m_SMTPUserName);
            this.panelEMail.Controls.Add(this.label2);
            this.panelEMail.Controls.Add(this.m_UseWinCredentials);
            this.panelEMail.Controls.Add(this.m_Email);
            this.panelEMail.Controls.Add(this.labelEMail);
            this.panelEMail.Id = "9bf24172-e68c-4727-8e3e-03bde5303736";
            this.panelEMail.Name = "panelEMail";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Id = "ec62a309-0f85-45ce-aa86-2675508b63e7";
            this.label8.Name = "label8";
            // 
            // m_SMTPServer
            // 
            resources.ApplyResources(this.m_SMTPServer, "m_SMTPServer");
            this.m_SMTPServer.BackColor = System.Drawing.SystemColors.Window;
            this.m_SMTPServer.Id = "c7e4da2b-0d80-4e9b-8e47-38830354424f";
            this.m_SMTPServer.Name = "m_SMTPServer";
            this.m_SMTPServer.TextEditorWidth = 245;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Id = "049284c9-0abe-4513-85df-6554e0ea0b58";
            this.label1.Name = "label1";
            // 
            // m_SMTPPassword
            // 
            resources.ApplyResources(this.m_SMTPPassword, "m_SMTPPassword");
            this.m_SMTPPassword.BackColor = System.Drawing.SystemColors.Window;
            this.m_SMTPPassword.Id = "252c8506-e2c9-476d-97a5-d8c43d5270e3";
            this.m_SMTPPassword.Name = "m_SMTPPassword";
            this.m_SMTPPassword.PasswordChar = '*';
            this.m_SMTPPassword.TextEditorWidth = 245;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Id = "748e489b-733d-45d3-bad7-2e30bb530b06";
            this.label3.Name = "label3";
            // 
            // m_SMTPUserName
            // 
            resources.ApplyResources(this.m_SMTPUserName, "m_SMTPUserName");
            this.m_SMTPUserName.BackColor = System.Drawing.SystemColors.Window;
            this.m_SMTPUserName.Id = "c5363dda-297a-4f08-aafd-4f338ccd65e3";
            this.m_SMTPUserName.Name = "m_SMTPUserName";
            this.m_SMTPUserName.TextEditorWidth = 245;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Id = "287f93a9-e90c-4666-b2ed-af4832e6f22c";
            this.label2.Name = "label2";
            // 
            // m_UseWinCredentials
            // 
            resources.ApplyResources(this.m_UseWinCredentials, "m_UseWinCredentials");
            this.m_UseWinCredentials.Id = "0647b492-4ce0-4a22-aea3-d60b96d7aa62";
            this.m_UseWinCredentials.Name = "m_UseWinCredentials";
            // 
            // m_Email
            // 
            resources.ApplyResources(this.m_Email, "m_Email");
            this.m_Email.BackColor = System.Drawing.SystemColors.Window;
            this.m_Email.Id = "a5622f44-36ce-4e6f-a178-e6f9f5cd0cec";
            this.m_Email.Name = "m_Email";
            this.m_Email.TextEditorWidth = 245;
            // 
            // labelEMail
            // 
            resources.ApplyResources(this.labelEMail, "labelEMail");
            this.labelEMail.Id = "6dcc1971-dd93-4f26-988e-c3c3f9318e97";
            this.labelEMail.Name = "labelEMail";
            // 
            // panelPlugins
            // 
            resources.ApplyResources(this.panelPlugins, "panelPlugins");
            this.panelPlugins.Controls.Add(this.checkBoxFirefox);
            this.panelPlugins.Controls.Add(this.checkBoxIE);
            this.panelPlugins.Controls.Add(this.labelPlgTitle);
            this.panelPlugins.Controls.Add(this.pictureBox5);
            this.panelPlugins.Controls.Add(this.pictureBox6);
            this.panelPlugins.Id = "70528577-7310-4d11-92fc-7b7be5094a55";
            this.panelPlugins.Name = "panelPlugins";
            // 
            // checkBoxFirefox
            // 
            resources.ApplyResources(this.checkBoxFirefox, "checkBoxFirefox");
            this.checkBoxFirefox.Id = "63c448b0-5f24-470d-a958-e29c6a4bb815";
            this.checkBoxFirefox.Name = "checkBoxFirefox";
            // 
            // checkBoxIE
            // 
            resources.ApplyResources(this.checkBoxIE, "checkBoxIE");
            this.checkBoxIE.Id = "1ca5c355-0b32-4a4a-b0de-21f0b475a2ce";
            this.checkBoxIE.Name = "checkBoxIE";
            // 
            // labelPlgTitle
            // 
            resources.ApplyResources(this.labelPlgTitle, "labelPlgTitle");
            this.labelPlgTitle.Id = "75080e29-05ee-461e-9363-9bb85c829620";
            this.labelPlgTitle.Name = "labelPlgTitle";
            // 
            // pictureBox5
            // 
            resources.ApplyResources(this.pictureBox5, "pictureBox5");
            this.pictureBox5.Name = "pictureBox5";
            this.pictureBox5.TabStop = false;
            // 
            // pictureBox6
            // 
            resources.ApplyResources(this.pictureBox6, "pictureBox6");
            this.pictureBox6.Name = "pictureBox6";
            this.pictureBox6.TabStop = false;
            // 
            // panelAutoupdate
            // 
            resources.ApplyResources(this.panelAutoupdate, "panelAutoupdate");
            this.panelAutoupdate.Controls.Add(this.rbManual);
            this.panelAutoupdate.Controls.Add(this.rbEveryStart);
            this.panelAutoupdate.Controls.Add(this.rbDaily);
            this.panelAutoupdate.Controls.Add(this.label11);
            this.panelAutoupdate.Id = "0fdbea5f-6dae-4f14-8b61-4baa89bc0111";
            this.panelAutoupdate.Name = "panelAutoupdate";
            // 
            // rbManual
            // 
            resources.ApplyResources(this.rbManual, "rbManual");
            this.rbManual.Id = "27db82c0-cdce-43c6-842b-7d52f02c6fad";
            this.rbManual.Name = "rbManual";
            this.rbManual.RadioGroupName = "Autoupdate";
            // 
            // rbEveryStart
            // 
            resources.ApplyResources(this.rbEveryStart, "rbEveryStart");
            this.rbEveryStart.Id = "451bd1e3-1e45-47df-9594-514f1577e792";
            this.rbEveryStart.Name = "rbEveryStart";
            this.rbEveryStart.RadioGroupName = "Autoupdate";
            // 
            // rbDaily
            // 
            resources.ApplyResources(this.rbDaily, "rbDaily");
            this.rbDaily.Id = "a25dba7e-fc23-4075-87ed-fdcc23e08a49";
            this.rbDaily.Name = "rbDaily";
            this.rbDaily.RadioGroupName = "Autoupdate";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Id = "298efe4d-bafc-478f-84ab-c7df926e9d78";
            this.label11.Name = "label11";
            // 
            // panelLanguage
            // 
            resources.ApplyResources(this.panelLanguage, "panelLanguage");
            this.panelLanguage.Controls.Add(this.label9);
            this.panelLanguage.Controls.Add(this.rbFrensh);
            this.panelLanguage.Controls.Add(this.rbEnglish);
            this.panelLanguage.Controls.Add(this.rbGerman);
            this.panelLanguage.Controls.Add(this.pictureBox3);
            this.panelLanguage.Controls.Add(this.pictureBox1);
            this.panelLanguage.Controls.Add(this.pictureBox2);
            this.panelLanguage.Id = "256092b0-378b-49c8-b721-4be3318deabc";
            this.panelLanguage.Name = "panelLanguage";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Id = "315554e1-84f1-477f-af4d-3574ad8c106d";
            this.label9.Name = "label9";
            // 
            // rbFrensh
            // 
            resources.ApplyResources(this.rbFrensh, "rbFrensh");
            this.rbFrensh.Id = "190b9c71-9766-4d9c-ad69-d3d7cb2cf633";
            this.rbFrensh.Name = "rbFrensh";
            this.rbFrensh.RadioGroupName = "Language";
            // 
            // rbEnglish
            // 
            resources.ApplyResources(this.rbEnglish, "rbEnglish");
            this.rbEnglish.Id = "bb142a2b-8cdb-4638-884a-39e69a158141";
            this.rbEnglish.Name = "rbEnglish";
            this.rbEnglish.RadioGroupName = "Language";
            // 
            // rbGerman
            // 
            resources.ApplyResources(this.rbGerman, "rbGerman");
            this.rbGerman.Id = "0564e435-5a36-44b9-a0a9-6d6c946b5b88";
            this.rbGerman.Name = "rbGerman";
            this.rbGerman.RadioGroupName = "Language";
            // 
            // panelSignature
            // 
            resources.ApplyResources(this.panelSignature, "panelSignature");
            this.panelSignature.Controls.Add(this.panelSoftPro);
            this.panelSignature.Controls.Add(this.panelPadSettings);
            this.panelSignature.Controls.Add(this.cmbSignPadApi);
            this.panelSignature.Controls.Add(this.label7);
            this.panelSignature.Controls.Add(this.label10);
            this.panelSignature.Id = "0bdb5b02-6ba5-481f-9172-4412533b9fd5";
            this.panelSignature.Name = "panelSignature";
            // 
            // panelSoftPro
            // 
            resources.ApplyResources(this.panelSoftPro, "panelSoftPro");
            this.panelSoftPro.Controls.Add(this.tabControlSoftPro);
            this.panelSoftPro.Id = "61c166da-f599-4dec-8f9b-b63eb6e2781d";
            this.panelSoftPro.Name = "panelSoftPro";
            // 
            // tabControlSoftPro
            // 
            resources.ApplyResources(this.tabControlSoftPro, "tabControlSoftPro");
            this.tabControlSoftPro.Id = "e230d8d7-4caa-4181-91c1-f360ca1e3e6a";
            this.tabControlSoftPro.Name = "tabControlSoftPro";
            this.tabControlSoftPro.SelectedTabPage = this.tabPageMethod;
            this.tabControlSoftPro.TabPages.AddRange(new Elegant.Ui.TabPage[] {
            this.tabPageMethod,
            this.tabPageBE,
            this.tabPageCertificate,
            this.tabPageSignature});
            // 
            // tabPageMethod
            // 
            resources.ApplyResources(this.tabPageMethod, "tabPageMethod");
            this.tabPageMethod.ActiveControl = null;
            this.tabPageMethod.Controls.Add(this.labelMethod);
            this.tabPageMethod.Controls.Add(this.labelDetachedHashAlgorithm);
            this.tabPageMethod.Controls.Add(this.comboBoxMethod);
            this.tabPageMethod.Controls.Add(this.comboBoxDetachedHashAlgorithm);
            this.tabPageMethod.Id = "6a27b2cd-d5a2-4520-bbbe-9fdff473f2ba";
            this.tabPageMethod.KeyTip = null;
            this.tabPageMethod.Name = "tabPageMethod";
            // 
            // labelMethod
            // 
            resources.ApplyResources(this.labelMethod, "labelMethod");
            this.labelMethod.Id = "a0ca5bbf-38ac-46e1-9268-3a58f6006700";
            this.labelMethod.Name = "labelMethod";
            // 
            // labelDetachedHashAlgorithm
            // 
            resources.ApplyResources(this.labelDetachedHashAlgorithm, "labelDetachedHashAlgorithm");
            this.labelDetachedHashAlgorithm.Id = "6ea7418f-0289-46cd-a76e-9c84a53b3fcc";
            this.labelDetachedHashAlgorithm.Name = "labelDetachedHashAlgorithm";
            // 
            // comboBoxMethod
            // 
            resources.ApplyResources(this.comboBoxMethod, "comboBoxMethod");
            this.comboBoxMethod.DrawMode = System.Windows.Forms.DrawMode.Normal;
            this.comboBoxMethod.DroppedDown = false;
            this.comboBoxMethod.Editable = false;
            this.comboBoxMethod.FormatInfo = null;
            this.comboBoxMethod.FormatString = "";
            this.comboBoxMethod.FormattingEnabled = false;
            this.comboBoxMethod.Id = "a843329e-fdd4-44a9-bf9e-41c18841697d";
            this.comboBoxMethod.Items.AddRange(new object[] {
            "digsig_pkcs7_sha1",
            "digsig_pkcs7_detached"});
            this.comboBoxMethod.Name = "comboBoxMethod";
            this.comboBoxMethod.Sorted = false;
            this.comboBoxMethod.TextEditorWidth = 297;
            this.comboBoxMethod.SelectedIndexChanged += new System.EventHandler(this.comboBoxMethod_SelectedIndexChanged);
            // 
            // comboBoxDetachedHashAlgorithm
            // 
            resources.ApplyResources(this.comboBoxDetachedHashAlgorithm, "comboBoxDetachedHashAlgorithm");
            this.comboBoxDetachedHashAlgorithm.DrawMode = System.Windows.Forms.DrawMode.Normal;
            this.comboBoxDetachedHashAlgorithm.DroppedDown = false;
            this.comboBoxDetachedHashAlgorithm.Editable = false;
            this.comboBoxDetachedHashAlgorithm.FormatInfo = null;
            this.comboBoxDetachedHashAlgorithm.FormatString = "";
            this.comboBoxDetachedHashAlgorithm.FormattingEnabled = false;
            this.comboBoxDetachedHashAlgorithm.Id = "d62146e7-e85d-4b32-acdb-2ddd5c8ca169";
            this.comboBoxDetachedHashAlgorithm.Items.AddRange(new object[] {
            "dha_sha1",
            "dha_sha256"});
            this.comboBoxDetachedHashAlgorithm.Name = "comboBoxDetachedHashAlgorithm";
            this.comboBoxDetachedHashAlgorithm.Sorted = false;
            this.comboBoxDetachedHashAlgorithm.TextEditorWidth = 297;
            // 
            // tabPageBE
            // 
            resources.ApplyResources(this.tabPageBE, "tabPageBE");
            this.tabPageBE.ActiveControl = null;
            this.tabPageBE.Controls.Add(this.buttonOpenBeKey);
            this.tabPageBE.Controls.Add(this.labelBE);
            this.tabPageBE.Controls.Add(this.comboBoxBiometricEncryption);
            this.tabPageBE.Controls.Add(this.labelBiometricKeyPath);
            this.tabPageBE.Controls.Add(this.textBoxBiometricKeyPath);
            this.tabPageBE.Id = "f9c68acb-b53f-4be0-8be6-9cd17febf012";
            this.tabPageBE.KeyTip = null;
            this.tabPageBE.Name = "tabPageBE";
            // 
            // buttonOpenBeKey
            // 
            resources.ApplyResources(this.buttonOpenBeKey, "buttonOpenBeKey");
            this.buttonOpenBeKey.Id = "1ae68b49-fc2c-4af9-989e-499bf33b06c7";
            this.buttonOpenBeKey.Name = "buttonOpenBeKey";
            this.buttonOpenBeKey.Click += new System.EventHandler(this.buttonOpenBeKey_Click);
            // 
            // labelBE
            // 
            resources.ApplyResources(this.labelBE, "labelBE");
            this.labelBE.Id = "71e4379a-97c8-4680-a010-ed6cbafc8ec2";
            this.labelBE.Name = "labelBE";
            // 
            // comboBoxBiometricEncryption
            // 
            resources.ApplyResources(this.comboBoxBiometricEncryption, "comboBoxBiometricEncryption");
            this.comboBoxBiometricEncryption.DrawMode = System.Windows.Forms.DrawMode.Normal;
            this.comboBoxBiometricEncryption.DroppedDown = false;
            this.comboBoxBiometricEncryption.Editable = false;
            this.comboBoxBiometricEncryption.FormatInfo = null;
            this.comboBoxBiometricEncryption.FormatString = "";
            this.comboBoxBiometricEncryption.FormattingEnabled = false;
            this.comboBoxBiometricEncryption.Id = "c6039f35-08cc-403e-85ed-abe92c0f297a";
            this.comboBoxBiometricEncryption.Items.AddRange(new object[] {
            "Rsa",
            "Fixed (no security) ",
            "Do not store biometric data"});
            this.comboBoxBiometricEncryption.Name = "comboBoxBiometricEncryption";
            this.comboBoxBiometricEncryption.Sorted = false;
            this.comboBoxBiometricEncryption.TextEditorWidth = 298;
            this.comboBoxBiometricEncryption.SelectedIndexChanged += new System.EventHandler(this.comboBoxBiometricEncryption_SelectedIndexChanged);
            // 
            // labelBiometricKeyPath
            // 
            resources.ApplyResources(this.labelBiometricKeyPath, "labelBiometricKeyPath");
            this.labelBiometricKeyPath.Id = "f036cbf2-183e-4617-a1a0-64825c8f1c26";
            this.labelBiometricKeyPath.Name = "labelBiometricKeyPath";
            // 
            // textBoxBiometricKeyPath
            // 
            resources.ApplyResources(this.textBoxBiometricKeyPath, "textBoxBiometricKeyPath");
            this.textBoxBiometricKeyPath.Id = "a6f9ece6-c5b1-4628-aead-7727945dc092";
            this.textBoxBiometricKeyPath.Name = "textBoxBiometricKeyPath";
            this.textBoxBiometricKeyPath.ReadOnly = true;
            this.textBoxBiometricKeyPath.TextEditorWidth = 311;
            // 
            // tabPageCertificate
            // 
            resources.ApplyResources(this.tabPageCertificate, "tabPageCertificate");
            this.tabPageCertificate.ActiveControl = null;
            this.tabPageCertificate.Controls.Add(this.panel3);
            this.tabPageCertificate.Controls.Add(this.panel4);
            this.tabPageCertificate.Controls.Add(this.comboBoxCertificate);
            this.tabPageCertificate.Id = "de656f1b-e0fc-4449-a232-1327b5f3e6a6";
            this.tabPageCertificate.KeyTip = null;
            this.tabPageCertificate.Name = "tabPageCertificate";
            // 
            // panel3
            // 
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Controls.Add(this.textBoxOrganizationUnit);
            this.panel3.Controls.Add(this.labelOrganizationUnit);
            this.panel3.Controls.Add(this.textBoxOrganization);
            this.panel3.Controls.Add(this.labelOrganization);
            this.panel3.Controls.Add(this.textBoxLocality);
            this.panel3.Controls.Add(this.labelLocality);
            this.panel3.Controls.Add(this.textBoxCountry);
            this.panel3.Controls.Add(this.labelCountry);
            this.panel3.Controls.Add(this.textBoxCommonName);
            this.panel3.Controls.Add(this.labelGenerateKeyPair);
            this.panel3.Controls.Add(this.labelCommonName);
            this.panel3.Controls.Add(this.numericUpDownGenerateKeyPair);
            this.panel3.Id = "568d8b31-ba8d-45b4-9d7d-50b133a9fad7";
            this.panel3.Name = "panel3";
            // 
            // textBoxOrganizationUnit
            // 
            resources.ApplyResources(this.textBoxOrganizationUnit, "textBoxOrganizationUnit");
            this.textBoxOrganizationUnit.Id = "ff4d67ac-32ea-42df-82e7-4ed153271bee";
            this.textBoxOrganizationUnit.Name = "textBoxOrganizationUnit";
            this.textBoxOrganizationUnit.TextEditorWidth = 310;
            // 
            // labelOrganizationUnit
            // 
            resources.ApplyResources(this.labelOrganizationUnit, "labelOrganizationUnit");
            this.labelOrganizationUnit.Id = "651afe85-c92b-4023-bdf1-3ca7f964661d";
            this.labelOrganizationUnit.Name = "labelOrganizationUnit";
            // 
            // textBoxOrganization
            // 
            resources.ApplyResources(this.textBoxOrganization, "textBoxOrganization");
            this.textBoxOrganization.Id = "36cecada-b662-4fa5-8589-6e8bffa904c4";
            this.textBoxOrganization.Name = "textBoxOrganization";
            this.textBoxOrganization.TextEditorWidth = 311;
            // 
            // labelOrganization
            // 
            resources.ApplyResources(this.labelOrganization, "labelOrganization");
            this.labelOrganization.Id = "f34a2930-c948-4f8d-8ed3-76138d44f1e6";
            this.labelOrganization.Name = "labelOrganization";
            // 
            // textBoxLocality
            // 
            resources.ApplyResources(this.textBoxLocality, "textBoxLocality");
            this.textBoxLocality.Id = "7607fc76-f27f-4e15-bffc-43b2207c93e2";
            this.textBoxLocality.Name = "textBoxLocality";
            this.textBoxLocality.TextEditorWidth = 194;
            // 
            // labelLocality
            // 
            resources.ApplyResources(this.labelLocality, "labelLocality");
            this.labelLocality.Id = "52689958-5f1c-488f-88ef-171846e1a093";
            this.labelLocality.Name = "labelLocality";
            // 
            // textBoxCountry
            // 
            resources.ApplyResources(this.textBoxCountry, "textBoxCountry");
            this.textBoxCountry.Id = "d61ed50e-218d-4aa9-84b3-3529d5f33939";
            this.textBoxCountry.Name = "textBoxCountry";
            // 
            // labelCountry
            // 
            resources.ApplyResources(this.labelCountry, "labelCountry");
            this.labelCountry.Id = "c54a1063-9ede-4b8f-a41f-47af11e8113f";
            this.labelCountry.Name = "labelCountry";
            // 
            // textBoxCommonName
            // 
            resources.ApplyResources(this.textBoxCommonName, "textBoxCommonName");
            this.textBoxCommonName.Id = "82c21791-c833-429e-9491-faed8d74a3a5";
            this.textBoxCommonName.Name = "textBoxCommonName";
            this.textBoxCommonName.TextEditorWidth = 194;
            // 
            // labelGenerateKeyPair
            // 
            resources.ApplyResources(this.labelGenerateKeyPair, "labelGenerateKeyPair");
            this.labelGenerateKeyPair.Id = "234816df-4c09-45dc-a25b-5cb2ccc0ea79";
            this.labelGenerateKeyPair.Name = "labelGenerateKeyPair";
            // 
            // labelCommonName
            // 
            resources.ApplyResources(this.labelCommonName, "labelCommonName");
            this.labelCommonName.Id = "08e53f68-bced-445f-9567-f126c9a54e57";
            this.labelCommonName.Name = "labelCommonName";
            // 
            // numericUpDownGenerateKeyPair
            // 
            resources.ApplyResources(this.numericUpDownGenerateKeyPair, "numericUpDownGenerateKeyPair");
            this.numericUpDownGenerateKeyPair.BannerTextStyle = System.Drawing.FontStyle.Regular;
            this.numericUpDownGenerateKeyPair.EditorImage = null;
            this.numericUpDownGenerateKeyPair.Id = "df39fc7e-54e2-430e-bc8b-a965adc94211";
            this.numericUpDownGenerateKeyPair.Increment = new decimal(new int[] {
            8,
            0,
            0,
            0});
            this.numericUpDownGenerateKeyPair.Maximum = new decimal(new int[] {
            4096,
            0,
            0,
            0});
            this.numericUpDownGenerateKeyPair.Minimum = new decimal(new int[] {
            1024,
            0,
            0,
            0});
            this.numericUpDownGenerateKeyPair.Name = "numericUpDownGenerateKeyPair";
            this.numericUpDownGenerateKeyPair.ReadOnly = true;
            this.numericUpDownGenerateKeyPair.TextEditorWidth = 83;
            this.numericUpDownGenerateKeyPair.Value = new decimal(new int[] {
            2048,
            0,
            0,
            0});
            // 
            // panel4
            // 
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Controls.Add(this.buttonOpenCertFile);
            this.panel4.Controls.Add(this.textBoxCertificatePassword);
            this.panel4.Controls.Add(this.labelCertificatePassword);
            this.panel4.Controls.Add(this.textBoxCertificate);
            this.panel4.Controls.Add(this.labelCertificate);
            this.panel4.Id = "aed12abb-4bf4-4c2f-8560-ff5efab458d4";
            this.panel4.Name = "panel4";
            // 
            // buttonOpenCertFile
            // 
            resources.ApplyResources(this.buttonOpenCertFile, "buttonOpenCertFile");
            this.buttonOpenCertFile.Id = "0cbdffc8-1dda-4b40-9e30-51ce8c5caa49";
            this.buttonOpenCertFile.Name = "buttonOpenCertFile";
            this.buttonOpenCertFile.Click += new System.EventHandler(this.buttonOpenCertFile_Click);
            // 
            // textBoxCertificatePassword
            // 
            resources.ApplyResources(this.textBoxCertificatePassword, "textBoxCertificatePassword");
            this.textBoxCertificatePassword.Id = "e117507a-9696-4285-9222-0fd1c7db24b8";
            this.textBoxCertificatePassword.Name = "textBoxCertificatePassword";
            this.textBoxCertificatePassword.PasswordChar = '*';
            this.textBoxCertificatePassword.TextEditorWidth = 297;
            // 
            // labelCertificatePassword
            // 
            resources.ApplyResources(this.labelCertificatePassword, "labelCertificatePassword");
            this.labelCertificatePassword.Id = "e900b3de-ef6f-4a15-8aeb-44f4ac61b08a";
            this.labelCertificatePassword.Name = "labelCertificatePassword";
            // 
            // textBoxCertificate
            // 
            resources.ApplyResources(this.textBoxCertificate, "textBoxCertificate");
            this.textBoxCertificate.Id = "4e9feac7-4d21-49b2-84f1-c5cda4e39e4e";
            this.textBoxCertificate.Name = "textBoxCertificate";
            this.textBoxCertificate.ReadOnly = true;
            this.textBoxCertificate.TextEditorWidth = 297;
            // 
            // labelCertificate
            // 
            resources.ApplyResources(this.labelCertificate, "labelCertificate");
            this.labelCertificate.Id = "e06ca2e0-f17a-476c-9802-3aab1db42312";
            this.labelCertificate.Name = "labelCertificate";
            // 
            // comboBoxCertificate
            // 
            resources.ApplyResources(this.comboBoxCertificate, "comboBoxCertificate");
            this.comboBoxCertificate.DrawMode = System.Windows.Forms.DrawMode.Normal;
            this.comboBoxCertificate.DroppedDown = false;
            this.comboBoxCertificate.Editable = false;
            this.comboBoxCertificate.FormatInfo = null;
            this.comboBoxCertificate.FormatString = "";
            this.comboBoxCertificate.FormattingEnabled = false;
            this.comboBoxCertificate.Id = "f6cbcd74-738a-473a-b9c6-1df44d1e0365";
            this.comboBoxCertificate.Name = "comboBoxCertificate";
            this.comboBoxCertificate.Sorted = false;
            this.comboBoxCertificate.TextEditorWidth = 297;
            this.comboBoxCertificate.SelectedIndexChanged += new System.EventHandler(this.comboBoxCertificate_SelectedIndexChanged);
            // 
            // tabPageSignature
            // 
            resources.ApplyResources(this.tabPageSignature, "tabPageSignature");
            this.tabPageSignature.ActiveControl = null;
            this.tabPageSignature.Controls.Add(this.textBoxComment);
            this.tabPageSignature.Controls.Add(this.labelComment);
            this.tabPageSignature.Controls.Add(this.textBoxContactInfo);
            this.tabPageSignature.Controls.Add(this.labelContactInfo);
            this.tabPageSignature.Controls.Add(this.textBoxLocation);
            this.tabPageSignature.Controls.Add(this.labelLocation);
            this.tabPageSignature.Id = "d224dff2-7dc4-4d91-ae54-f188b63db4fd";
            this.tabPageSignature.KeyTip = null;
            this.tabPageSignature.Name = "tabPageSignature";
            // 
            // textBoxComment
            // 
            resources.ApplyResources(this.textBoxComment, "textBoxComment");
            this.textBoxComment.Id = "0d5bf7eb-3e86-4da8-a48a-6c932c1c4da9";
            this.textBoxComment.Name = "textBoxComment";
            this.textBoxComment.TextEditorWidth = 310;
            // 
            // labelComment
            // 
            resources.ApplyResources(this.labelComment, "labelComment");
            this.labelComment.Id = "e3edda73-8eee-460e-89a7-b734da5a8c09";
            this.labelComment.Name = "labelComment";
            // 
            // textBoxContactInfo
            // 
            resources.ApplyResources(this.textBoxContactInfo, "textBoxContactInfo");
            this.textBoxContactInfo.Id = "697ddc2a-7694-4f65-b6dd-e22871d160d6";
            this.textBoxContactInfo.Name = "textBoxContactInfo";
            this.textBoxContactInfo.TextEditorWidth = 311;
            // 
            // labelContactInfo
            // 
            resources.ApplyResources(this.labelContactInfo, "labelContactInfo");
            this.labelContactInfo.Id = "e39e80bd-1247-46c3-a882-9f57cb203f6e";
            this.labelContactInfo.Name = "labelContactInfo";
            // 
            // textBoxLocation
            // 
            resources.ApplyResources(this.textBoxLocation, "textBoxLocation");
            this.textBoxLocation.Id = "7acd55a5-7f54-42a5-a7cd-181d6d88ed88";
            this.textBoxLocation.Name = "textBoxLocation";
            this.textBoxLocation.TextEditorWidth = 311;
            // 
            // labelLocation
            // 
            resources.ApplyResources(this.labelLocation, "labelLocation");
            this.labelLocation.Id = "7ba4f225-4ac4-4611-857f-45ae87fb069a";
            this.labelLocation.Name = "labelLocation";
            // 
            // panelPadSettings
            // 
            resources.ApplyResources(this.panelPadSettings, "panelPadSettings");
            this.panelPadSettings.Controls.Add(this.bFileOpen);
            this.panelPadSettings.Controls.Add(this.tbPrivatePassword);
            this.panelPadSettings.Controls.Add(this.label4);
            this.panelPadSettings.Controls.Add(this.label13);
            this.panelPadSettings.Controls.Add(this.tbSignPadSoftwareLicense);
            this.panelPadSettings.Controls.Add(this.tbPrivateCertificate);
            this.panelPadSettings.Controls.Add(this.label6);
            this.panelPadSettings.Controls.Add(this.label12);
            this.panelPadSettings.Controls.Add(this.tbSignPadHardwareLicense);
            this.panelPadSettings.Id = "d883ee44-bf20-4ffb-902e-8dafe93b884c";
            this.panelPadSettings.Name = "panelPadSettings";
            // 
            // bFileOpen
            // 
            resources.ApplyResources(this.bFileOpen, "bFileOpen");
            this.bFileOpen.Id = "23d2530a-0847-4598-90b0-ad26876d6044";
            this.bFileOpen.Name = "bFileOpen";
            this.bFileOpen.Click += new System.EventHandler(this.bFileOpen_Click);
            // 
            // tbPrivatePassword
            // 
            resources.ApplyResources(this.tbPrivatePassword, "tbPrivatePassword");
            this.tbPrivatePassword.BackColor = System.Drawing.SystemColors.Window;
            this.tbPrivatePassword.Id = "dcce8db0-e791-4f16-a3c7-b7fbb6d4bf38";
            this.tbPrivatePassword.Name = "tbPrivatePassword";
            this.tbPrivatePassword.PasswordChar = '●';
            this.tbPrivatePassword.TextEditorWidth = 257;
            this.tbPrivatePassword.UseSystemPasswordChar = true;
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Id = "65f9a648-e39c-4f1e-9f99-6a19eb594bf9";
            this.label4.Name = "label4";
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Id = "60ee3dd8-0cee-4f74-8ad7-719310b14da1";
            this.label13.Name = "label13";
            // 
            // tbSignPadSoftwareLicense
            // 
            resources.ApplyResources(this.tbSignPadSoftwareLicense, "tbSignPadSoftwareLicense");
            this.tbSignPadSoftwareLicense.BackColor = System.Drawing.SystemColors.Window;
            this.tbSignPadSoftwareLicense.Id = "ae08b714-88ae-4ba7-95e3-edab7d9e4377";
            this.tbSignPadSoftwareLicense.LabelAreaWidthTemplate = "";
            this.tbSignPadSoftwareLicense.Name = "tbSignPadSoftwareLicense";
            this.tbSignPadSoftwareLicense.TextEditorWidth = 257;
            // 
            // tbPrivateCertificate
            // 
            resources.ApplyResources(this.tbPrivateCertificate, "tbPrivateCertificate");
            this.tbPrivateCertificate.BackColor = System.Drawing.SystemColors.Window;
            this.tbPrivateCertificate.Id = "a87c438c-64ba-410a-9294-fa8473f9f9d4";
            this.tbPrivateCertificate.Name = "tbPrivateCertificate";
            this.tbPrivateCertificate.ReadOnly = true;
            this.tbPrivateCertificate.TextEditorWidth = 219;
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Id = "44eb1054-5b6a-47c1-9b0a-81422f17c1de";
            this.label6.Name = "label6";
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Id = "bc1d384e-f1b9-443e-ae65-0716023c36a4";
            this.label12.Name = "label12";
            // 
            // tbSignPadHardwareLicense
            // 
            resources.ApplyResources(this.tbSignPadHardwareLicense, "tbSignPadHardwareLicense");
            this.tbSignPadHardwareLicense.BackColor = System.Drawing.SystemColors.Window;
            this.tbSignPadHardwareLicense.Id = "24ce1f79-2b2c-49eb-bdf2-a36ced44f66f";
            this.tbSignPadHardwareLicense.Name = "tbSignPadHardwareLicense";
            this.tbSignPadHardwareLicense.TextEditorWidth = 257;
            // 
            // cmbSignPadApi
            // 
            resources.ApplyResources(this.cmbSignPadApi, "cmbSignPadApi");
            this.cmbSignPadApi.BackColor = System.Drawing.SystemColors.Window;
            this.cmbSignPadApi.DrawMode = System.Windows.Forms.DrawMode.Normal;
            this.cmbSignPadApi.DroppedDown = false;
            this.cmbSignPadApi.Editable = false;
            this.cmbSignPadApi.FormatInfo = null;
            this.cmbSignPadApi.FormatString = "";
            this.cmbSignPadApi.FormattingEnabled = true;
            this.cmbSignPadApi.Id = "0af9e675-e5c5-4502-92e6-b32eead85d82";
            this.cmbSignPadApi.Name = "cmbSignPadApi";
            this.cmbSignPadApi.Sorted = false;
            this.cmbSignPadApi.TextEditorWidth = 244;
            this.cmbSignPadApi.SelectedIndexChanged += new System.EventHandler(this.cmbSignPadApi_SelectedIndexChanged);
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Id = "dae7d480-791c-4d3c-967a-6ce2ba08c8bc";
            this.label7.Name = "label7";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Id = "ad5cd4e6-6cf1-40cb-8a35-7d7027a85704";
            this.label10.Name = "label10";
            // 
            // panelOcr
            // 
            resources.ApplyResources(this.panelOcr, "panelOcr");
            this.panelOcr.Controls.Add(this.labelDictionary);
            this.panelOcr.Controls.Add(this.comboBoxOcr);
            this.panelOcr.Controls.Add(this.checkBoxOcr);
            this.panelOcr.Controls.Add(this.label15);
            this.panelOcr.Id = "5ce767b2-f765-47b7-be60-71433ea7b03d";
            this.panelOcr.Name = "panelOcr";
            // 
            // labelDictionary
            // 
            resources.ApplyResources(this.labelDictionary, "labelDictionary");
            this.labelDictionary.Id = "f6b76be3-1143-4e72-8d1d-29aaf5db8607";
            this.labelDictionary.Name = "labelDictionary";
            // 
            // comboBoxOcr
            // 
            resources.ApplyResources(this.comboBoxOcr, "comboBoxOcr");
            this.comboBoxOcr.DrawMode = System.Windows.Forms.DrawMode.Normal;
            this.comboBoxOcr.DroppedDown = false;
            this.comboBoxOcr.Editable = false;
            this.comboBoxOcr.FormatInfo = null;
            this.comboBoxOcr.FormatString = "";
            this.comboBoxOcr.FormattingEnabled = false;
            this.comboBoxOcr.Id = "d4f6932b-1633-4351-927c-c1bd080d510e";
            this.comboBoxOcr.Name = "comboBoxOcr";
            this.comboBoxOcr.Sorted = false;
            this.comboBoxOcr.TextEditorWidth = 164;
            // 
            // checkBoxOcr
            // 
            resources.ApplyResources(this.checkBoxOcr, "checkBoxOcr");
            this.checkBoxOcr.Id = "1127cd10-a610-451d-b902-36056b986e4b";
            this.checkBoxOcr.Name = "checkBoxOcr";
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.Id = "7a187149-09c2-45fe-b816-bbe1e74f5590";
            this.label15.Name = "label15";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.panel1, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.navigationBar1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.panel2, 1, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.panelViewOptions);
            this.panel1.Controls.Add(this.panelBeta);
            this.panel1.Controls.Add(this.panelSignature);
            this.panel1.Controls.Add(this.panelOcr);
            this.panel1.Controls.Add(this.panelEMail);
            this.panel1.Controls.Add(this.panelAutoupdate);
            this.panel1.Controls.Add(this.panelLanguage);
            this.panel1.Controls.Add(this.panelPlugins);
            this.panel1.Controls.Add(this.panelDefaultLinks);
            this.panel1.Name = "panel1";
            // 
            // panelViewOptions
            // 
            resources.ApplyResources(this.panelViewOptions, "panelViewOptions");
            this.panelViewOptions.BackColor = System.Drawing.SystemColors.Control;
            this.panelViewOptions.Controls.Add(this.checkBoxCenter);
            this.panelViewOptions.Controls.Add(this.comboBoxScaling);
            this.panelViewOptions.Controls.Add(this.label16);
            this.panelViewOptions.Controls.Add(this.checkBoxInstance);
            this.panelViewOptions.Controls.Add(this.label14);
            this.panelViewOptions.Controls.Add(this.comboBoxThumblist);
            this.panelViewOptions.Controls.Add(this.labelThumblist);
            this.panelViewOptions.Controls.Add(this.labelThemeSelection);
            this.panelViewOptions.Controls.Add(this.comboBoxTheme);
            this.panelViewOptions.Controls.Add(this.groupBox2);
            this.panelViewOptions.Controls.Add(this.groupBox1);
            this.panelViewOptions.Id = "5acd1e23-1a19-4f5b-9b87-0fb17b7cda1b";
            this.panelViewOptions.Name = "panelViewOptions";
            // 
            // checkBoxCenter
            // 
            resources.ApplyResources(this.checkBoxCenter, "checkBoxCenter");
            this.checkBoxCenter.Id = "1ee18a45-d142-493f-a458-5b38ba29c057";
            this.checkBoxCenter.Name = "checkBoxCenter";
            // 
            // comboBoxScaling
            // 
            resources.ApplyResources(this.comboBoxScaling, "comboBoxScaling");
            this.comboBoxScaling.BackColor = System.Drawing.SystemColors.Window;
            this.comboBoxScaling.DrawMode = System.Windows.Forms.DrawMode.Normal;
            this.comboBoxScaling.DroppedDown = false;
            this.comboBoxScaling.Editable = false;
            this.comboBoxScaling.FormatInfo = null;
            this.comboBoxScaling.FormatString = "";
            this.comboBoxScaling.FormattingEnabled = false;
            this.comboBoxScaling.Id = "c207ec33-f843-456e-bb85-58a64618eb66";
            this.comboBoxScaling.Name = "comboBoxScaling";
            this.comboBoxScaling.Sorted = false;
            this.comboBoxScaling.TextEditorWidth = 184;
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.Id = "c5c17797-1c21-4700-b437-39d794b5ef74";
            this.label16.Name = "label16";
            // 
            // checkBoxInstance
            // 
            resources.ApplyResources(this.checkBoxInstance, "checkBoxInstance");
            this.checkBoxInstance.Id = "6cbed1bf-422e-4fc0-88ec-0fb444b5a9ea";
            this.checkBoxInstance.Name = "checkBoxInstance";
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Id = "111f1a49-cf75-4984-bdce-97b9445915d1";
            this.label14.Name = "label14";
            // 
            // comboBoxThumblist
            // 
            resources.ApplyResources(this.comboBoxThumblist, "comboBoxThumblist");
            this.comboBoxThumblist.BackColor = System.Drawing.SystemColors.Window;
            this.comboBoxThumblist.DrawMode = System.Windows.Forms.DrawMode.Normal;
            this.comboBoxThumblist.DroppedDown = false;
            this.comboBoxThumblist.Editable = false;
            this.comboBoxThumblist.FormatInfo = null;
            this.comboBoxThumblist.FormatString = "";
            this.comboBoxThumblist.FormattingEnabled = false;
            this.comboBoxThumblist.Id = "38636433-7fd8-4b70-a3d4-909a6b29883f";
            this.comboBoxThumblist.Name = "comboBoxThumblist";
            this.comboBoxThumblist.Sorted = false;
            this.comboBoxThumblist.TextEditorWidth = 184;
            this.comboBoxThumblist.SelectedIndexChanged += new System.EventHandler(this.comboBoxThumblist_SelectedIndexChanged);
            // 
            // labelThumblist
            // 
            resources.ApplyResources(this.labelThumblist, "labelThumblist");
            this.labelThumblist.Id = "41729c27-60a3-4a8d-a788-36a29f6f5c94";
            this.labelThumblist.Name = "labelThumblist";
            // 
            // labelThemeSelection
            // 
            resources.ApplyResources(this.labelThemeSelection, "labelThemeSelection");
            this.labelThemeSelection.Id = "b9ddbc01-c7fd-47a3-b98a-3e5f594bdda5";
            this.labelThemeSelection.Name = "labelThemeSelection";
            // 
            // comboBoxTheme
            // 
            resources.ApplyResources(this.comboBoxTheme, "comboBoxTheme");
            this.comboBoxTheme.AutoCompleteCustomSource.AddRange(new string[] {
            "Beim Programmstart nicht anzeigen",
            "Bei jedem Programmstart anzeigen",
            "Anzeige abhängig vom letzten Status",
            "Office Theme übernehmen",
            "Blau",
            "Silber",
            "Schwarz",
            "System"});
            this.comboBoxTheme.BackColor = System.Drawing.SystemColors.Window;
            this.comboBoxTheme.DrawMode = System.Windows.Forms.DrawMode.Normal;
            this.comboBoxTheme.DroppedDown = false;
            this.comboBoxTheme.Editable = false;
            this.comboBoxTheme.FormatInfo = null;
            this.comboBoxTheme.FormatString = "";
            this.comboBoxTheme.FormattingEnabled = false;
            this.comboBoxTheme.Id = "bff19a63-a9ed-45ce-8ac5-e6243b3b0816";
            this.comboBoxTheme.Name = "comboBoxTheme";
            this.comboBoxTheme.Sorted = false;
            this.comboBoxTheme.TextEditorWidth = 184;
            this.comboBoxTheme.SelectedIndexChanged += new System.EventHandler(this.comboBoxTheme_SelectedIndexChanged);
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.BackColor = System.Drawing.Color.Transparent;
            this.groupBox2.Controls.Add(this.rbImageQualityDraft);
            this.groupBox2.Controls.Add(this.rbImageQualityNormal);
            this.groupBox2.Controls.Add(this.picImageQuality);
            this.groupBox2.Controls.Add(this.rbImageQualityHigh);
            this.groupBox2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(59)))), ((int)(((byte)(91)))));
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // rbImageQualityDraft
            // 
            resources.ApplyResources(this.rbImageQualityDraft, "rbImageQualityDraft");
            this.rbImageQualityDraft.Id = "9a71e567-addf-46e6-9308-ac75216b8e15";
            this.rbImageQualityDraft.Name = "rbImageQualityDraft";
            this.rbImageQualityDraft.RadioGroupName = "IQ";
            this.rbImageQualityDraft.CheckedChanged += new System.EventHandler(this.rbImageQualityDraft_CheckedChanged);
            // 
            // rbImageQualityNormal
            // 
            resources.ApplyResources(this.rbImageQualityNormal, "rbImageQualityNormal");
            this.rbImageQualityNormal.Id = "282eb99f-8034-4a01-808c-c489a1d46ac3";
            this.rbImageQualityNormal.Name = "rbImageQualityNormal";
            this.rbImageQualityNormal.RadioGroupName = "IQ";
            this.rbImageQualityNormal.CheckedChanged += new System.EventHandler(this.rbImageQualityNormal_CheckedChanged);
            // 
            // picImageQuality
            // 
            resources.ApplyResources(this.picImageQuality, "picImageQuality");
            this.picImageQuality.BackColor = System.Drawing.Color.Transparent;
            this.picImageQuality.Name = "picImageQuality";
            this.picImageQuality.TabStop = false;
            // 
            // rbImageQualityHigh
            // 
            resources.ApplyResources(this.rbImageQualityHigh, "rbImageQualityHigh");
            this.rbImageQualityHigh.Id = "97eaca02-1dc8-4f41-892a-58fb8df7635a";
            this.rbImageQualityHigh.Name = "rbImageQualityHigh";
            this.rbImageQualityHigh.RadioGroupName = "IQ";
            this.rbImageQualityHigh.CheckedChanged += new System.EventHandler(this.rbImageQualityHigh_CheckedChanged);
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.BackColor = System.Drawing.Color.Transparent;
            this.groupBox1.Controls.Add(this.rbTextQualityDraft);
            this.groupBox1.Controls.Add(this.rbTextQualityNormal);
            this.groupBox1.Controls.Add(this.rbTextQualityHigh);
            this.groupBox1.Controls.Add(this.picTextQuality);
            this.groupBox1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(59)))), ((int)(((byte)(91)))));
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // rbTextQualityDraft
            // 
            resources.ApplyResources(this.rbTextQualityDraft, "rbTextQualityDraft");
            this.rbTextQualityDraft.Id = "b07bf848-1dd5-4a23-9d83-a319fb4add6a";
            this.rbTextQualityDraft.Name = "rbTextQualityDraft";
            this.rbTextQualityDraft.RadioGroupName = "TQ";
            this.rbTextQualityDraft.CheckedChanged += new System.EventHandler(this.rbTextQualityDraft_CheckedChanged);
            // 
            // rbTextQualityNormal
            // 
            resources.ApplyResources(this.rbTextQualityNormal, "rbTextQualityNormal");
            this.rbTextQualityNormal.Id = "7e5c6dbe-74f6-4fa4-a3a8-30116c690d03";
            this.rbTextQualityNormal.Name = "rbTextQualityNormal";
            this.rbTextQualityNormal.RadioGroupName = "TQ";
            this.rbTextQualityNormal.CheckedChanged += new System.EventHandler(this.rbTextQualityNormal_CheckedChanged);
            // 
            // rbTextQualityHigh
            // 
            resources.ApplyResources(this.rbTextQualityHigh, "rbTextQualityHigh");
            this.rbTextQualityHigh.Id = "ea687566-5899-41db-a582-4613e5ee5a89";
            this.rbTextQualityHigh.Name = "rbTextQualityHigh";
            this.rbTextQualityHigh.RadioGroupName = "TQ";
            this.rbTextQualityHigh.CheckedChanged += new System.EventHandler(this.rbTextQualityHigh_CheckedChanged);
            // 
            // picTextQuality
            // 
            resources.ApplyResources(this.picTextQuality, "picTextQuality");
            this.picTextQuality.Name = "picTextQuality";
            this.picTextQuality.TabStop = false;
            // 
            // panelBeta
            // 
            resources.ApplyResources(this.panelBeta, "panelBeta");
            this.panelBeta.Controls.Add(this.checkBoxMulticore);
            this.panelBeta.Controls.Add(this.checkBoxAnnots);
            this.panelBeta.Id = "c4d53435-09dd-47df-a516-5eaf258a5707";
            this.panelBeta.Name = "panelBeta";
            // 
            // checkBoxMulticore
            // 
            resources.ApplyResources(this.checkBoxMulticore, "checkBoxMulticore");
            this.checkBoxMulticore.Id = "e06ad8c3-4ca8-4e8e-b620-701775c0e950";
            this.checkBoxMulticore.Name = "checkBoxMulticore";
            this.checkBoxMulticore.CheckedChanged += new System.EventHandler(this.checkBoxMulticore_CheckedChanged);
            // 
            // checkBoxAnnots
            // 
            resources.ApplyResources(this.checkBoxAnnots, "checkBoxAnnots");
            this.checkBoxAnnots.Id = "c4931607-9cd1-4eeb-a161-526032072d00";
            this.checkBoxAnnots.Name = "checkBoxAnnots";
            this.checkBoxAnnots.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Controls.Add(this.button2);
            this.panel2.Controls.Add(this.button1);
            this.panel2.Id = "db174dc0-0148-4d00-96eb-6bf834d1eec0";
            this.panel2.Name = "panel2";
            // 
            // button2
            // 
            resources.ApplyResources(this.button2, "button2");
            this.button2.Id = "c80ab3db-b362-4c1f-95cb-fe66a0ca41a1";
            this.button2.Name = "button2";
            this.button2.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.Id = "81d51006-9173-4e14-a244-624de0cebda9";
            this.button1.Name = "button1";
            this.button1.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "tqh");
            this.imageList.Images.SetKeyName(1, "tqm");
            this.imageList.Images.SetKeyName(2, "tql");
            this.imageList.Images.SetKeyName(3, "iqh");
            this.imageList.Images.SetKeyName(4, "iqm");
            this.imageList.Images.SetKeyName(5, "iql");
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GlobalOptions";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.navigationBar1.ResumeLayout(false);
            this.navigationBar1.PerformLayout();
            this.panelDefaultLinks.ResumeLayout(false);
            this.panelDefaultLinks.PerformLayout();
            this.panelEMail.ResumeLayout(false);
            this.panelEMail.PerformLayout();
            this.panelPlugins.ResumeLayout(false);
            this.panelPlugins.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).EndInit();
            this.panelAutoupdate.ResumeLayout(false);
            this.panelAutoupdate.PerformLayout();
            this.panelLanguage.ResumeLayout(false);
            this.panelLanguage.PerformLayout();
            this.panelSignature.ResumeLayout(false);
            this.panelSignature.PerformLayout();
            this.panelSoftPro.ResumeLayout(false);
            this.tabPageMethod.ResumeLayout(false);
            this.tabPageMethod.PerformLayout();
            this.tabPageBE.ResumeLayout(false);
            this.tabPageBE.PerformLayout();
            this.tabPageCertificate.ResumeLayout(false);
            this.tabPageCertificate.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownGenerateKeyPair)).EndInit();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.tabPageSignature.ResumeLayout(false);
            this.tabPageSignature.PerformLayout();
            this.panelPadSettings.ResumeLayout(false);
            this.panelPadSettings.PerformLayout();
            this.panelOcr.ResumeLayout(false);
            this.panelOcr.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panelViewOptions.ResumeLayout(false);
            this.panelViewOptions.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picImageQuality)).EndInit();
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picTextQuality)).EndInit();
            this.panelBeta.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
