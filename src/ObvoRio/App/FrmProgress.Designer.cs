using System.Drawing;
using System.Windows.Forms;

namespace ObvoRio.App
{
    partial class FrmProgress
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmProgress));
            progressBar1 = new ProgressBar();
            TxtDescription = new TextBox();
            label1 = new Label();
            SuspendLayout();
            // 
            // progressBar1
            // 
            progressBar1.Location = new Point(12, 52);
            progressBar1.Name = "progressBar1";
            progressBar1.Size = new Size(350, 40);
            progressBar1.TabIndex = 0;
            // 
            // TxtDescription
            // 
            TxtDescription.BackColor = SystemColors.HighlightText;
            TxtDescription.Enabled = false;
            TxtDescription.Font = new Font("Segoe UI", 10F, FontStyle.Bold, GraphicsUnit.Point);
            TxtDescription.Location = new Point(12, 96);
            TxtDescription.Multiline = true;
            TxtDescription.Name = "TxtDescription";
            TxtDescription.Size = new Size(350, 241);
            TxtDescription.TabIndex = 0;
            // 
            // label1
            // 
            label1.Location = new Point(12, 9);
            label1.Name = "label1";
            label1.Size = new Size(350, 37);
            label1.TabIndex = 1;
            label1.Text = "Kurulum işlemi bilgisayarınızın ve internetinizin hızına bağlı olarak 5-30 dakika arasında sürebilir.";
            // 
            // FrmProgress
            // 
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(371, 349);
            ControlBox = false;
            Controls.Add(label1);
            Controls.Add(TxtDescription);
            Controls.Add(progressBar1);
            Icon = (Icon)resources.GetObject("$this.Icon");
            Name = "FrmProgress";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "ObvoRio | Yükleme Durumu";
            TopMost = true;
            Load += FrmProgress_Load;
            Shown += FrmProgress_Shown;
            ResumeLayout(false);
            PerformLayout();
        }

        private ProgressBar progressBar1;
        private TextBox TxtDescription;
        private Label label1;
    }
}
