/*
 * A Windows Forms options dialog: this part declares its controls, mostly Elegant.Ui toggle
 * buttons, panels, check boxes, radio buttons, text and combo boxes, plus a few WinForms picture
 * boxes, dialogs and layout panels. It also declares a handful of plain state fields and the
 * form's Dispose override. The only logic here is Dispose, which releases the components container
 * and then hands off to the base Form so the window and its child controls are cleaned up.
 */
namespace Alvavex.EvteVia
{
	public partial class GlobalOptions : System.Windows.Forms.Form
	{
		/// <summary>
		/// Container for components that Dispose releases; as a reference field it starts as null
		/// and stays null until something assigns it, which is why Dispose checks it before use.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private Elegant.Ui.FormFrameSkinner formFrameSkinner1;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.PictureBox pictureBox2;
		private System.Windows.Forms.PictureBox pictureBox3;
		private System.Windows.Forms.ColorDialog colorDialog;
		private Elegant.Ui.NavigationBar navigationBar1;
		private Elegant.Ui.ToggleButton toggleButtonDefaultLinks;
		private Elegant.Ui.Panel panelLanguage;
		private Elegant.Ui.Panel panelEMail;
		private Elegant.Ui.Panel panelDefaultLinks;
		private Elegant.Ui.ToggleButton toggleButtonEMailSetup;
		private Elegant.Ui.ToggleButton toggleButtonLanguage;
		private Elegant.Ui.CheckBox cbTIF;
		private Elegant.Ui.CheckBox cbPDF;
		private Elegant.Ui.CheckBox cbCheckDefaultLinks;
		private Elegant.Ui.Label label5;
		private Elegant.Ui.CheckBox cbEMF;
		private Elegant.Ui.CheckBox cbWMF;
		private Elegant.Ui.CheckBox cbRTF;
		private Elegant.Ui.TextBox m_SMTPServer;
		private Elegant.Ui.Label label1;
		private Elegant.Ui.TextBox m_SMTPPassword;
		private Elegant.Ui.Label label3;
		private Elegant.Ui.TextBox m_SMTPUserName;
		private Elegant.Ui.Label label2;
		private Elegant.Ui.CheckBox m_UseWinCredentials;
		private Elegant.Ui.TextBox m_Email;
		private Elegant.Ui.Label labelEMail;
		private Elegant.Ui.RadioButton rbGerman;
		private Elegant.Ui.RadioButton rbFrensh;
		private Elegant.Ui.RadioButton rbEnglish;
		private Elegant.Ui.Panel panelSignature;
		private Elegant.Ui.ToggleButton toggleButtonSignature;
		private Elegant.Ui.Label label6;
		private Elegant.Ui.TextBox tbSignPadSoftwareLicense;
		private Elegant.Ui.TextBox tbSignPadHardwareLicense;
		private Elegant.Ui.Label label7;
		private Elegant.Ui.ComboBox cmbSignPadApi;
		private Elegant.Ui.Label label9;
		private Elegant.Ui.Label label8;
		private Elegant.Ui.Label label10;
		private Elegant.Ui.Label label4;
		private Elegant.Ui.Panel panelAutoupdate;
		private Elegant.Ui.RadioButton rbManual;
		private Elegant.Ui.RadioButton rbEveryStart;
		private Elegant.Ui.RadioButton rbDaily;
		private Elegant.Ui.Label label11;
		private Elegant.Ui.ToggleButton toggleButtonAutoUpdate;
		private Elegant.Ui.Separator separator1;
		private Elegant.Ui.ToggleButton toggleButtonPluginsSetup;
		private Elegant.Ui.Panel panelPlugins;
		private Elegant.Ui.Label labelPlgTitle;
		private System.Windows.Forms.PictureBox pictureBox5;
		private System.Windows.Forms.PictureBox pictureBox6;
		private Elegant.Ui.CheckBox checkBoxFirefox;
		private Elegant.Ui.CheckBox checkBoxIE;
		private Elegant.Ui.Panel panel2;
		private Elegant.Ui.Button button2;
		private Elegant.Ui.Button button1;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.Panel panel1;
		private Elegant.Ui.ToggleButton toggleButtonBeta;
		private Elegant.Ui.Panel panelBeta;
		private Elegant.Ui.Label label12;
		private Elegant.Ui.CheckBox checkBoxAnnots;
		private Elegant.Ui.TextBox tbPrivatePassword;
		private Elegant.Ui.Label label13;
		private Elegant.Ui.TextBox tbPrivateCertificate;
		private Elegant.Ui.Button bFileOpen;
		private Elegant.Ui.Panel panelPadSettings;
		private Elegant.Ui.Panel panelSoftPro;
		private Elegant.Ui.ComboBox comboBoxMethod;
		private Elegant.Ui.Label labelBE;
		private Elegant.Ui.ComboBox comboBoxBiometricEncryption;
		private Elegant.Ui.Label labelMethod;
		private Elegant.Ui.Label labelBiometricKeyPath;
		private Elegant.Ui.TextBox textBoxBiometricKeyPath;
		private Elegant.Ui.Label labelDetachedHashAlgorithm;
		private Elegant.Ui.ComboBox comboBoxDetachedHashAlgorithm;
		private Elegant.Ui.TabControl tabControlSoftPro;
		private Elegant.Ui.TabPage tabPageMethod;
		private Elegant.Ui.TabPage tabPageBE;
		private Elegant.Ui.TabPage tabPageCertificate;
		private Elegant.Ui.ComboBox comboBoxCertificate;
		private Elegant.Ui.Panel panel3;
		private Elegant.Ui.TextBox textBoxCommonName;
		private Elegant.Ui.Label labelGenerateKeyPair;
		private Elegant.Ui.Label labelCommonName;
		private Elegant.Ui.NumericUpDown numericUpDownGenerateKeyPair;
		private Elegant.Ui.Panel panel4;
		private Elegant.Ui.TextBox textBoxCertificatePassword;
		private Elegant.Ui.Label labelCertificatePassword;
		private Elegant.Ui.TextBox textBoxCertificate;
		private Elegant.Ui.Label labelCertificate;
		private Elegant.Ui.TabPage tabPageSignature;
		private Elegant.Ui.TextBox textBoxContactInfo;
		private Elegant.Ui.Label labelContactInfo;
		private Elegant.Ui.TextBox textBoxLocation;
		private Elegant.Ui.Label labelLocation;
		private Elegant.Ui.TextBox textBoxComment;
		private Elegant.Ui.Label labelComment;
		private Elegant.Ui.Button buttonOpenCertFile;
		private Elegant.Ui.Button buttonOpenBeKey;
		private Elegant.Ui.Label labelOrganizationUnit;
		private Elegant.Ui.TextBox textBoxOrganization;
		private Elegant.Ui.Label labelOrganization;
		private Elegant.Ui.TextBox textBoxLocality;
		private Elegant.Ui.Label labelLocality;
		private Elegant.Ui.TextBox textBoxCountry;
		private Elegant.Ui.Label labelCountry;
		private Elegant.Ui.TextBox textBoxOrganizationUnit;
		private Elegant.Ui.Panel panelViewOptions;
		private Elegant.Ui.ComboBox comboBoxThumblist;
		private Elegant.Ui.Label labelThumblist;
		private Elegant.Ui.Label labelThemeSelection;
		private Elegant.Ui.ComboBox comboBoxTheme;
		/// <summary>
		/// Project-defined group box type from the Controls namespace, declared among the
		/// third-party Elegant.Ui controls; like them, it has no separate release step in this part
		/// and is left to the container or the base Form.
		/// </summary>
		private Alvavex.EvteVia.Controls.ElegantGroupBox groupBox2;
		private Elegant.Ui.RadioButton rbImageQualityDraft;
		private Elegant.Ui.RadioButton rbImageQualityNormal;
		/// <summary>
		/// Picture box placed between the image quality radio buttons; nothing here ties the
		/// picture to the selected button.
		/// </summary>
		private System.Windows.Forms.PictureBox picImageQuality;
		private Elegant.Ui.RadioButton rbImageQualityHigh;
		private Alvavex.EvteVia.Controls.ElegantGroupBox groupBox1;
		private Elegant.Ui.RadioButton rbTextQualityDraft;
		private Elegant.Ui.RadioButton rbTextQualityNormal;
		private Elegant.Ui.RadioButton rbTextQualityHigh;
		private System.Windows.Forms.PictureBox picTextQuality;
		private Elegant.Ui.ToggleButton toggleButtonViewOptions;
		private Elegant.Ui.Label label14;
		private System.Windows.Forms.ImageList imageList;
		private Elegant.Ui.ToggleButton toggleButtonOcr;
		private Elegant.Ui.Panel panelOcr;
		private Elegant.Ui.Label label15;
		private Elegant.Ui.CheckBox checkBoxOcr;
		private Elegant.Ui.ComboBox comboBoxOcr;
		private Elegant.Ui.Label labelDictionary;
		private Elegant.Ui.CheckBox checkBoxInstance;
		private Elegant.Ui.CheckBox checkBoxMulticore;
		private Elegant.Ui.ComboBox comboBoxScaling;
		private Elegant.Ui.Label label16;
		private Elegant.Ui.CheckBox checkBoxCenter;
		/// <summary>
		/// Plain string state rather than a control, so neither the components container nor the
		/// base Form's control cleanup ever touches it.
		/// </summary>
		private string m_CurrentLanguage;
		/// <summary>
		/// Boolean flag that starts false, as every bool field does in C#; nothing in this part
		/// sets it.
		/// </summary>
		private bool m_LanguageChanged;
		/// <summary>
		/// Holds a PadConfiguration object by reference; Dispose here does not release it, so
		/// whatever it refers to outlives this form unless released by its owner.
		/// </summary>
		private PadConfiguration m_ActivePadConfiguration;
		private string autoupdate;
		/// <summary>
		/// Reference to a Viewer object that Dispose does not dispose, so the form never takes
		/// ownership of its lifetime through this override.
		/// </summary>
		private Viewer _viewer;
		/// <summary>
		/// Starts false like every bool field; nothing in this part changes or reads it.
		/// </summary>
		private bool _sameInstanceChanged;

		/// <summary>
		///     Verwendete Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// When disposing is false the call comes from the finalizer, where other managed
			// objects may already be finalized, so the container is released only on an explicit
			// Dispose call and only if it was ever assigned.
			if (disposing && components != null) {
				components.Dispose();
			}
			// Runs on every path, including when components is null or disposing is false, so the
			// base Form still releases its window handle and child controls; skipping it would
			// leave those resources alive.
			base.Dispose(disposing);
		}
	}
}
