/*
 * Shows a fixed dialog of five caption and value label pairs read from the status Hashtable. The
 * constructor first builds the labels, then passes the form to UIStrings.Instance.AddForm and
 * applies the culture named by CurrLanguage to both string tables. Last, it fills each value label
 * from the key at the same index of m_keys.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace DbLoginLib
{
	/// <summary>
	/// Read-only view of the DbLogin status. hasParam holds UserName, CurEnvName, DefaultEnvName,
	/// CurrLanguage and DefaultLanguage; an empty language is the Windows default.
	/// </summary>
	public class frmCurrentStatus : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Indexed in step with m_keys and m_texts, so the length 5 must match m_keys.Length or the
		/// loops run past the arrays.
		/// </summary>
		private Infragistics.Win.Misc.UltraLabel[] m_captions = new Infragistics.Win.Misc.UltraLabel[5];
		private Infragistics.Win.Misc.UltraLabel[] m_values = new Infragistics.Win.Misc.UltraLabel[5];
		private Infragistics.Win.Misc.UltraButton btnOK;
		private static readonly string[] m_keys = { "UserName", "CurEnvName", "DefaultEnvName", "CurrLanguage", "DefaultLanguage" };
		private static readonly string[] m_texts = { "User name", "Current environment", "Default environment", "Current language", "Default language" };

		public frmCurrentStatus(Hashtable hasParam)
		{
			InitializeComponent();

			UIStrings.Instance.AddForm(this);
			// A missing CurrLanguage becomes "", and new CultureInfo("") gives the invariant
			// culture.
			string language = (hasParam["CurrLanguage"] ?? "").ToString();
			MessageStrings.Instance.ApplyCulture(new System.Globalization.CultureInfo(language));
			UIStrings.Instance.ApplyCulture(new System.Globalization.CultureInfo(language));

			// GetEntryAssembly can return null when there is no managed entry assembly; in that
			// case the default icon is kept.
			System.Reflection.Assembly asm = System.Reflection.Assembly.GetEntryAssembly();
			if (asm != null)
			{
				this.Icon = System.Drawing.Icon.ExtractAssociatedIcon(asm.Location);
			}

			for (int i = 0; i < m_keys.Length; i++)
			{
				string value = (hasParam[m_keys[i]] ?? "").ToString();
				// Only the two language keys fall back to the UseWindowsDefault message text; an
				// empty user or environment name is shown blank.
				if (value == "" && m_keys[i].EndsWith("Language"))
				{
					value = MessageStrings.GetString("UseWindowsDefault", "Windows default");
				}
				m_values[i].Text = value;
			}
		}

		#region Windows Form Designer generated code
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Must run before the constructor writes m_values, because the labels are created here.
		/// Rows start at y 15 and are 26 apart, so the fifth row sits at y 119, above the OK button
		/// at 150.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnOK = new Infragistics.Win.Misc.UltraButton();
			this.SuspendLayout();
			for (int i = 0; i < m_keys.Length; i++)
			{
				this.m_captions[i] = new Infragistics.Win.Misc.UltraLabel();
				this.m_captions[i].Location = new System.Drawing.Point(12, 15 + 26 * i);
				this.m_captions[i].Name = "lbl" + m_keys[i];
				this.m_captions[i].Size = new System.Drawing.Size(130, 20);
				this.m_captions[i].Text = m_texts[i];
				this.m_values[i] = new Infragistics.Win.Misc.UltraLabel();
				this.m_values[i].Location = new System.Drawing.Point(148, 15 + 26 * i);
				this.m_values[i].Name = "txt" + m_keys[i];
				this.m_values[i].Size = new System.Drawing.Size(170, 20);
				this.Controls.Add(this.m_captions[i]);
				this.Controls.Add(this.m_values[i]);
			}
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(243, 150);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 0;
			this.btnOK.Text = "OK";
			// 
			// frmCurrentStatus
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnOK;
			this.ClientSize = new System.Drawing.Size(332, 185);
			this.Controls.Add(this.btnOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmCurrentStatus";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Current Status";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
