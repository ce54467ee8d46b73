using System.Drawing;
using System.Windows.Forms;

namespace ObvoRio.App
{
    partial class FrmStart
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
            BtnKarneGorusu = new Button();
            BtnLogin = new Button();
            BtnLogout = new Button();
            SuspendLayout();
            // 
            // BtnKarneGorusu
            // 
            BtnKarneGorusu.Font = new Font("Segoe UI", 12F, FontStyle.Bold, GraphicsUnit.Point);
            BtnKarneGorusu.Image = Properties.Resources.Karne;
            BtnKarneGorusu.ImageAlign = ContentAlignment.MiddleLeft;
            BtnKarneGorusu.Location = new Point(8, 6);
            BtnKarneGorusu.Name = "BtnKarneGorusu";
            BtnKarneGorusu.Size = new Size(295, 40);
            BtnKarneGorusu.TabIndex = 0;
            BtnKarneGorusu.Text = "Karne Görüşü";
            BtnKarneGorusu.TextImageRelation = TextImageRelation.ImageBeforeText;
            BtnKarneGorusu.UseVisualStyleBackColor = true;
            BtnKarneGorusu.Click += BtnKarneGorusu_Click;
            // 
            // BtnLogin
            // 
            BtnLogin.Font = new Font("Segoe UI", 10F, FontStyle.Bold, GraphicsUnit.Point);
            BtnLogin.Image = Properties.Resources.login;
            BtnLogin.ImageAlign = ContentAlignment.MiddleLeft;
            BtnLogin.Location = new Point(8, 51);
            BtnLogin.Name = "BtnLogin";
            BtnLogin.Size = new Size(145, 40);
            BtnLogin.TabIndex = 1;
            BtnLogin.Text = "Giriş";
            BtnLogin.TextImageRelation = TextImageRelation.ImageBeforeText;
            BtnLogin.UseVisualStyleBackColor = true;
            BtnLogin.Click += BtnLogin_Click;
            // 
            // BtnLogout
            // 
            BtnLogout.Font = new Font("Segoe UI", 10F, FontStyle.Bold, GraphicsUnit.Point);
            BtnLogout.Image = Properties.Resources.logout;
            BtnLogout.ImageAlign = ContentAlignment.MiddleLeft;
            BtnLogout.Location = new Point(158, 51);
            BtnLogout.Name = "BtnLogout";
            BtnLogout.Size = new Size(145, 40);
            BtnLogout.TabIndex = 2;
            BtnLogout.Text = "Çıkış";
            BtnLogout.TextImageRelation = TextImageRelation.ImageBeforeText;
            BtnLogout.UseVisualStyleBackColor = true;
            BtnLogout.Click += BtnLogout_Click;
            // 
            // FrmStart
            // 
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(309, 97);
            Controls.Add(BtnLogout);
            Controls.Add(BtnLogin);
            Controls.Add(BtnKarneGorusu);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            Name = "FrmStart";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "ObvoRio";
            Load += FrmStart_Load;
            Shown += FrmStart_Shown;
            ResumeLayout(false);
        }

        private Button BtnKarneGorusu;
        private Button BtnLogin;
        private Button BtnLogout;
    }
}
