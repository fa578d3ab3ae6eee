// Stand-in for the Infragistics WinForms editors (Infragistics.Win.UltraWinEditors): text, check, combo
// editors and picture box built on the nearest WinForms controls, and the editor owner settings a grid
// cell editor is made from.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinEditors
{
	public class DefaultEditorOwnerSettings
	{
		public DefaultEditorOwnerSettings() { }
		public Type DataType { get; set; }
		public IValueList ValueList { get; set; }
	}

	public class DefaultEditorOwner
	{
		private DefaultEditorOwnerSettings m_settings;
		public DefaultEditorOwner(DefaultEditorOwnerSettings settings) { m_settings = settings; }
		public DefaultEditorOwnerSettings Settings { get { return m_settings; } }
	}

	public class UltraTextEditor : TextBox, ISupportInitialize
	{
		public event EventHandler ValueChanged;
		public UltraTextEditor() { }
		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			if (ValueChanged != null) ValueChanged(this, e);
		}
		public void BeginInit() { }
		public void EndInit() { }
	}

	public class UltraCheckEditor : CheckBox
	{
		public UltraCheckEditor() { }
	}

	/// <summary>A combo box whose items are ValueListItems; Value is the selected item's data value.</summary>
	public class UltraComboEditor : ComboBox, ISupportInitialize
	{
		private ValueListItemsCollection m_items = new ValueListItemsCollection();
		private DropDownStyle m_dropdownstyle = DropDownStyle.Default;
		public event EventHandler ValueChanged;

		public UltraComboEditor()
		{
			m_items.Changed += delegate(object sender, EventArgs e)
			{
				base.Items.Clear();
				foreach (ValueListItem item in m_items) base.Items.Add(item);
			};
		}

		public new ValueListItemsCollection Items { get { return m_items; } }

		public new DropDownStyle DropDownStyle
		{
			get { return m_dropdownstyle; }
			set
			{
				m_dropdownstyle = value;
				base.DropDownStyle = value == DropDownStyle.DropDownList ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown;
			}
		}

		public object Value
		{
			get
			{
				ValueListItem item = SelectedItem as ValueListItem;
				return item == null ? null : item.DataValue;
			}
			set
			{
				for (int i = 0; i < m_items.Count; i++)
				{
					if (object.Equals(m_items[i].DataValue, value))
					{
						SelectedIndex = i;
						return;
					}
				}
				SelectedIndex = -1;
			}
		}

		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			base.OnSelectedIndexChanged(e);
			if (ValueChanged != null) ValueChanged(this, e);
		}

		public void BeginInit() { }
		public void EndInit() { }
	}

	public class UltraPictureBox : PictureBox
	{
		private UIElementBorderStyle m_borderstyle;
		public UltraPictureBox() { }
		/// <summary>
		/// BorderShadowColor is only stored here and never drawn, unlike Infragistics, which paints
		/// the border shadow with it for shadowed border styles.
		/// </summary>
		public Color BorderShadowColor { get; set; }
		public new UIElementBorderStyle BorderStyle
		{
			get { return m_borderstyle; }
			set
			{
				m_borderstyle = value;
				// Every UIElementBorderStyle other than None and Default becomes a plain
				// single-line WinForms border in this stub, while Infragistics draws each style
				// (raised, inset, rounded and so on) in its own way.
				base.BorderStyle = (value == UIElementBorderStyle.None || value == UIElementBorderStyle.Default) ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle;
			}
		}
		public new object Image { get { return base.Image; } set { base.Image = value as System.Drawing.Image; } }
	}
}
