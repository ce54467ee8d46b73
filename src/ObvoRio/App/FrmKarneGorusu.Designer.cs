using System.Drawing;
using System.Windows.Forms;

namespace ObvoRio.App
{
    partial class FrmKarneGorusu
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
            BtnStartStopScore = new Button();
            BtnCopyAll = new Button();
            BtnCopy = new Button();
            SuspendLayout();
            // 
            // BtnStartStopScore
            // 
            BtnStartStopScore.Font = new Font("Segoe UI", 12F, FontStyle.Bold, GraphicsUnit.Point);
            BtnStartStopScore.Image = Properties.Resources.red_mic;
            BtnStartStopScore.ImageAlign = ContentAlignment.MiddleLeft;
            BtnStartStopScore.Location = new Point(7, 6);
            BtnStartStopScore.Name = "BtnStartStopScore";
            BtnStartStopScore.Size = new Size(296, 40);
            BtnStartStopScore.TabIndex = 0;
            BtnStartStopScore.Text = "Görüş Girişi Başlat";
            BtnStartStopScore.TextImageRelation = TextImageRelation.ImageBeforeText;
            BtnStartStopScore.UseVisualStyleBackColor = true;
            BtnStartStopScore.Click += BtnStartStopScore_Click;
            // 
            // BtnCopyAll
            // 
            BtnCopyAll.Font = new Font("Segoe UI", 10F, FontStyle.Bold, GraphicsUnit.Point);
            BtnCopyAll.ImageAlign = ContentAlignment.MiddleLeft;
            BtnCopyAll.Location = new Point(8, 51);
            BtnCopyAll.Name = "BtnCopyAll";
            BtnCopyAll.Size = new Size(295, 40);
            BtnCopyAll.TabIndex = 1;
            BtnCopyAll.Text = "Görüşü Tüm Öğrencilere Kopyala";
            BtnCopyAll.TextAlign = ContentAlignment.MiddleLeft;
            BtnCopyAll.TextImageRelation = TextImageRelation.ImageBeforeText;
            BtnCopyAll.UseVisualStyleBackColor = true;
            BtnCopyAll.Click += BtnCopyAll_Click;
            // 
            // BtnCopy
            // 
            BtnCopy.Font = new Font("Segoe UI", 10F, FontStyle.Bold, GraphicsUnit.Point);
            BtnCopy.ImageAlign = ContentAlignment.MiddleLeft;
            BtnCopy.Location = new Point(8, 97);
            BtnCopy.Name = "BtnCopy";
            BtnCopy.Size = new Size(295, 40);
            BtnCopy.TabIndex = 2;
            BtnCopy.Text = "Yanlızca Görüş Girilmeyenlere Kopyala";
            BtnCopy.TextAlign = ContentAlignment.MiddleLeft;
            BtnCopy.TextImageRelation = TextImageRelation.ImageBeforeText;
            BtnCopy.UseVisualStyleBackColor = true;
            BtnCopy.Click += BtnCopy_Click;
            // 
            // FrmKarneGorusu
            // 
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(309, 143);
            Controls.Add(BtnCopy);
            Controls.Add(BtnCopyAll);
            Controls.Add(BtnStartStopScore);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FrmKarneGorusu";
            Text = "ObvoRio | Görüş Girişi";
            TopMost = true;
            FormClosing += FrmKarneGorusu_FormClosing;
            FormClosed += FrmKarneGorusu_FormClosed;
            Load += FrmKarneGorusu_Load;
            Shown += FrmKarneGorusu_Shown;
            ResumeLayout(false);
        }

        private Button BtnStartStopScore;
        private Button BtnCopyAll;
        private Button BtnCopy;
    }
}
