/*
 * A base Windows Forms form that carries a Common reference and tracks whether it is open: OnLoad
 * sets the flag and OnClosed clears it. Dispose releases the container created in
 * InitializeComponent.
 */
using Elmetro.Ef.Broker.Control;
using Elmetro.Ef.Broker;
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Elmetro.Ef.Broker.Control
{

    [Guid("F03695AB-3EBD-40C2-BA6A-EDACBC7C6416")]
    public class CommonForm : Form
    {
        /// <summary>
        /// Leaves SYS null until a caller assigns it.
        /// </summary>
        public CommonForm()
        {
            InitializeComponent();
        }
        public CommonForm(Common sys)
        {
            InitializeComponent();
            SYS = sys;
        }
        private bool isOpened;
        public Common SYS { get { return sys; } set { sys = value; } }
        public bool IsOpened { get { return isOpened; } set { isOpened = value; } }
        private Common sys;
        private System.ComponentModel.IContainer components;
        protected override void OnLoad(EventArgs e)
        {
            // Set before base.OnLoad, so Load handlers already see IsOpened as true.
            isOpened = true;
            base.OnLoad(e);
        }
        protected override void OnClosed(EventArgs e)
        {
            // Cleared before base.OnClosed, so Closed handlers see IsOpened as false.
            IsOpened = false;
            base.OnClosed(e);
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Text = "CommonForm";
        }
    }
}
