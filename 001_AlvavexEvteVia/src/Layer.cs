using System;
using System.Windows.Forms;
using Elegant.Ui;


namespace Alvavex.EvteVia
{
    /// <summary>
    /// Layer class
    /// inherits from UserControl
    /// this encapsulate Ui Elegant controls on the layer
    /// layers are visibles/editables
    /// layers show their name and creation date
    /// 
    /// </summary>
	public partial class Layer : UserControl
    {
        /// <summary>
        /// Annotation layer displayed by this control.
        /// </summary>
        private Alvavex.EvteVia.Annotation.AnnotationLayer m_annolayer = null;

        /// <summary>
        /// DateTime patern .
        /// </summary>
        public static String datePatt = " M/d/yyyy hh:mm:ss tt";

        /// <summary>
        /// Constructor for the Layer.
        /// Initializes and set ScreenTip captions
        /// </summary>
        public Layer()
        {
            InitializeComponent();

            // Runs after InitializeComponent so that the localized resource strings replace the
            // English tooltip texts set by the designer.
            btnLocked.ScreenTip.Caption = Alvavex.EvteVia.Properties.Resources.LayerLockedCaption;
            btnLocked.ScreenTip.Text = Alvavex.EvteVia.Properties.Resources.LayerLockedTipText;
            btnVisible.ScreenTip.Caption = Alvavex.EvteVia.Properties.Resources.LayerVisibilityCaption;
            btnVisible.ScreenTip.Text = Alvavex.EvteVia.Properties.Resources.LayerVisibilityTipText;
            lblDate.ScreenTip.Caption = Alvavex.EvteVia.Properties.Resources.LayerCreationDateCaption;
            lblDate.ScreenTip.Text = Alvavex.EvteVia.Properties.Resources.LayerCreationDateTipText;
            lblName.ScreenTip.Caption = Alvavex.EvteVia.Properties.Resources.LayerNameCaption;
            lblName.ScreenTip.Text = Alvavex.EvteVia.Properties.Resources.LayerNameTipText;
        }




        /// <summary>
        /// Layer AnnotationLayer
        /// Set and Get annolayer
        /// </summary>
        public Alvavex.EvteVia.Annotation.AnnotationLayer AnnotationLayer
        {
            get { return m_annolayer; }
            set 
            {
                // The field is stored before the buttons are set, so if setting Pressed raises
                // PressedChanged, the handlers act on the new layer.
                m_annolayer = value;
                // On null the labels and buttons keep whatever the previous layer showed.
                if (m_annolayer != null)
                {                    
                    lblName.Text = m_annolayer.Name;        
                    btnVisible.Pressed = m_annolayer.Visible;
                    // A pressed lock button means editing is off, the reverse of EditEnabled; this
                    // must stay in step with btnLocked_PressedChanged.
                    btnLocked.Pressed = !m_annolayer.EditEnabled;
                    // Uses the shared datePatt, so changing it affects only layers assigned
                    // afterwards.
                    lblDate.Text = m_annolayer.CreationTime.ToString(datePatt);
                }
            }
        }
        /// <summary>
        /// layer button visibile changed
        /// used to set the layer visibility
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnVisible_PressedChanged(object sender, EventArgs e)
        {
            // set layer visibility           
            if (m_annolayer != null)
            {
                if (btnVisible.Pressed)
                    m_annolayer.Renderer.Show(true);
                else
                    m_annolayer.Renderer.Hide(true);
            }
        }

        /// <summary>
        /// layer button locked changed
        /// used to set the layer editable state
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnLocked_PressedChanged(object sender, EventArgs e)
        {
            // set the edit mode
            if (m_annolayer != null)
            {
                m_annolayer.EditEnabled = !btnLocked.Pressed;
            }
        }

        /// <summary>
        /// flowLayout size changed
        /// set the layer size at the same size of flowlayout
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void flowLayout_SizeChanged(object sender, EventArgs e)
        {
            // flowLayout grows and shrinks with its contents on one line, and panelUI fills this
            // control, so the row ends up as large as its contents.
            this.Size = this.flowLayout.Size;
        }
    }


}
