/*
 * Keeps a vertical, scrolling list of Layer controls inside the designer's flow panel, one per
 * AnnotationLayer. The public add methods wrap each AnnotationLayer in a new Layer and pass it to
 * a private overload that moves the call onto the UI thread when needed. Removal finds a layer by
 * CreationTime for stand-alone layers and by ID otherwise. A layout handler re-docks the children
 * on every layout pass.
 */
using System.Windows.Forms;

using System.Collections.Generic;

using Alvavex.EvteVia.Annotation;

using Elegant.Ui;
using Control = System.Windows.Forms.Control;

namespace Alvavex.EvteVia
{
    /// <summary>
    /// 图层列表
    /// </summary>
    public partial class LayersList : UserControl
    {

        public LayersList()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 加多个图层
        /// </summary>
        /// <param name="layerslist"></param>
        public void AddLayers(List<AnnotationLayer> layerslist)
        {
            // A null list is ignored; null entries inside it are skipped by the overload below.
            if (layerslist == null) return;
            foreach (AnnotationLayer layer in layerslist)
            {
                this.AddLayer(layer);
            }
        }

        /// <summary>
        /// 加一个图层
        /// </summary>
        /// <param name="annolayer"></param>
        public void AddLayer(AnnotationLayer annolayer)
        {
            if (annolayer == null) return;
            Layer layer = new Layer();
            layer.AnnotationLayer = annolayer;
            this.AddLayer(layer);
        }

        /// <summary>
        /// 加一个图层, for background thread.
        /// </summary>
        private delegate void AddLayerDelegate(Layer layer);
        private void AddLayer(Layer p_layer)
        {
            if (InvokeRequired)
            {
                AddLayerDelegate _delegate = new AddLayerDelegate(AddLayer);
                // Invoke waits until the UI thread has run this same method; the return stops the
                // control from also being added on the calling thread.
                this.Invoke(_delegate, new object[] { p_layer });
                return;
            }
            if (p_layer == null) return;
            flowLayout.Controls.Add(p_layer);
        }

        /// <summary>
        /// 删除图层
        /// </summary>
        /// <param name="annolayer"></param>
        public void RemoveLayer(AnnotationLayer annolayer)
        {
            if (annolayer == null || flowLayout.Controls.Count < 1) return;

            Layer layer;

            foreach (Control c in flowLayout.Controls)
            {
                // Assumes every child is a Layer; any other control here would throw
                // InvalidCastException.
                layer = (Layer)c;
                if ((annolayer.IsStandAloneLayer && annolayer.CreationTime == layer.AnnotationLayer.CreationTime) ||
                    (!annolayer.IsStandAloneLayer && annolayer.ID == layer.AnnotationLayer.ID)
                    )
                {
                    SuspendLayout();
                    flowLayout.Controls.Remove(c);
                    ResumeLayout();
                    // Only the first matching layer is removed; later duplicates stay.
                    break;
                }
            }
        }

        /// <summary>
        /// 清除所有图层
        /// </summary>
        public void Clear()
        {
            SuspendLayout();
            flowLayout.Controls.Clear();
            ResumeLayout();
        }

        private void flowLayout_Layout(object sender, LayoutEventArgs e)
        {
            if (flowLayout.Controls.Count < 1) return;
            // With three children, index 0 gets None while indexes 1 and 2 get Top.
            flowLayout.Controls[0].Dock = DockStyle.None;
            for (int i = 1; i < flowLayout.Controls.Count; i++)
            {
                flowLayout.Controls[i].Dock = DockStyle.Top;
            }
        }

    }
}
