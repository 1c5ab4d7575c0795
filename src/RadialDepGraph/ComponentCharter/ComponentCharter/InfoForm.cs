/*
 * Shows a popup text window listing a component's name, its members and the components it depends
 * on. printCompInfo replaces the whole text of a rich text box that fills the form. The form
 * closes itself as soon as it loses activation, so it stays open only while it has focus.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace ComponentCharter {
    /// <summary>
    /// Summary description for InfoForm.
    /// </summary>
    public class InfoForm : System.Windows.Forms.Form {
        private System.Windows.Forms.RichTextBox richTextBox1;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public InfoForm() {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing ) {
            // Child components are released only on an explicit dispose, not from finalization.
            if ( disposing ) {
                if ( components != null ) {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.richTextBox1 = new System.Windows.Forms.RichTextBox();
            this.SuspendLayout();
            // 
            // richTextBox1
            // 
            this.richTextBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.richTextBox1.ForeColor = System.Drawing.Color.Firebrick;
            this.richTextBox1.Location = new System.Drawing.Point( 0, 0 );
            this.richTextBox1.Name = "richTextBox1";
            this.richTextBox1.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.ForcedBoth;
            this.richTextBox1.Size = new System.Drawing.Size( 384, 469 );
            this.richTextBox1.TabIndex = 0;
            this.richTextBox1.Text = "richTextBox1";
            // 
            // InfoForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size( 5, 13 );
            this.ClientSize = new System.Drawing.Size( 384, 469 );
            this.Controls.Add( this.richTextBox1 );
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InfoForm";
            this.ShowInTaskbar = false;
            this.Text = "InfoForm";
            this.MouseMove += new System.Windows.Forms.MouseEventHandler( this.OnMouseMove );
            this.Deactivate += new System.EventHandler( this.OnDeactivate );
            this.ResumeLayout( false );
        }
        #endregion

        /// <summary>
        /// Rebuilds the text from scratch, numbering the keys of Member and then of DependsOn from
        /// 1. Both must enumerate as DictionaryEntry items.
        /// </summary>
        public void printCompInfo( MakeChart.Component comp ) {
            // ForeColor applies to the whole control, so the later MediumVioletRed assignment
            // replaces this green.
            this.richTextBox1.ForeColor = System.Drawing.Color.LightGreen;
            this.richTextBox1.Text = "\t" + comp.Name + "\r\n\r\n";
            // The count comes from comp.Size, not from counting the Member entries listed below.
            this.richTextBox1.Text += "Members: " + comp.Size + "\r\n";

            this.richTextBox1.Text += "======================== \r\n";
            int i = 1;
            foreach ( DictionaryEntry member in comp.Member ) {
                this.richTextBox1.Text += i.ToString() + "\t" + member.Key + "\r\n";
                ++i;
            }

            // The counter is reset so the dependencies are numbered from 1 again.
            i = 1;
            this.richTextBox1.ForeColor = System.Drawing.Color.MediumVioletRed;
            this.richTextBox1.Text += "\r\nDepends On: " + comp.DependsOn.Count + " \r\n";
            this.richTextBox1.Text += "======================== \r\n";
            foreach ( DictionaryEntry dependee in comp.DependsOn ) {
                this.richTextBox1.Text += i.ToString() + "\t" + dependee.Key + "\r\n";
                ++i;
            }
        }

        /// <summary>
        /// Closing on deactivation dismisses the window whenever the user clicks elsewhere.
        /// </summary>
        private void OnDeactivate( object sender, System.EventArgs e ) {
            this.Close();
        }

        private void OnMouseMove( object sender, System.Windows.Forms.MouseEventArgs e ) {
        }
    }
}
