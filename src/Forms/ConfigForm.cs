using System;
using System.Configuration;
using System.Windows.Forms;
using Elmetro.Ef.Broker.Contract;
using Elmetro.Ef.Broker.Control;
using Elmetro.Ef.Broker.Util;

namespace Elmetro.Ef.Broker.Forms
{
    /// <summary>
    /// 환경설정: 요양기관기호를 암호화하여 appSettings Ykiho 에 저장한다.
    /// </summary>
    public class ConfigForm : CommonForm
    {
        private Label lblYkiho;
        private TextBox txtYkiho;
        private Button btnSave;

        public ConfigForm()
        {
            InitializeComponent();
            // A missing or empty Ykiho setting shows as an empty box, because decryption returns
            // empty for it. A stored value that is not Base64 throws here.
            txtYkiho.Text = EncryptionUtil.DecryptStringFromBytes(ConfigurationManager.AppSettings["Ykiho"]);
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // Blank input is saved as an empty string, not as ciphertext, because the encryptor
            // returns empty for empty text.
            PublicTokenService.SetValueBySectionNameAndKey("appSettings", "Ykiho", EncryptionUtil.EncryptStringToBytes(txtYkiho.Text.Trim()));
            Close();
        }

        private void InitializeComponent()
        {
            this.lblYkiho = new Label();
            this.txtYkiho = new TextBox();
            this.btnSave = new Button();
            this.SuspendLayout();

            this.lblYkiho.Location = new System.Drawing.Point(12, 18);
            this.lblYkiho.Size = new System.Drawing.Size(90, 20);
            this.lblYkiho.Text = "요양기관기호";

            this.txtYkiho.Location = new System.Drawing.Point(108, 15);
            this.txtYkiho.Name = "txtYkiho";
            this.txtYkiho.Size = new System.Drawing.Size(150, 21);

            this.btnSave.Location = new System.Drawing.Point(264, 13);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(60, 25);
            this.btnSave.Text = "저장";
            this.btnSave.Click += new EventHandler(this.btnSave_Click);

            this.ClientSize = new System.Drawing.Size(336, 52);
            this.Controls.Add(this.lblYkiho);
            this.Controls.Add(this.txtYkiho);
            this.Controls.Add(this.btnSave);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConfigForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "환경설정";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
