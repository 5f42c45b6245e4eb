// Stand-in for Borland's VCL.NET runtime (Borland.Vcl): the VCL classes this program uses, each handed on
// to its System.Windows.Forms twin, with only the members the program calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Borland.Vcl.Units;

namespace Borland.Vcl
{
	public enum TColor
	{
		clRed = 0x0000FF,
		clLime = 0x00FF00,
		clGray = 0x808080
	}

	public enum TItemChange
	{
		ctState
	}

	public enum TToolButtonStyle
	{
		tbsSeparator
	}

	public static class TControlHelper
	{
		public static void SetFocus(this Control AControl)
		{
			AControl.Focus();
		}
	}

	public class TApplication : Component
	{
		public string ExeName => new Uri(typeof(TApplication).Assembly.CodeBase).LocalPath;

		/// <summary>
		/// Runs until the main form closes, then frees what the application owns.
		/// </summary>
		public void Run(TCustomForm MainForm)
		{
			Application.Run(MainForm);
			Dispose();
		}
	}

	public class TStrings
	{
		internal List<string> FListe = new List<string>();

		/// <summary>
		/// Called after each change, so a control shows the lines it holds.
		/// </summary>
		internal Action Degisti;

		public int Count => FListe.Count;

		public string this[int Index] => FListe[Index];

		public string get_Strings(int Index)
		{
			return FListe[Index];
		}

		public void Append(string S)
		{
			FListe.Add(S);
			Degisti?.Invoke();
		}

		public void Clear()
		{
			FListe.Clear();
			Degisti?.Invoke();
		}

		public void LoadFromFile(string FileName)
		{
			FListe = new List<string>(File.ReadAllLines(SysUtils.YerelYol(FileName)));
			Degisti?.Invoke();
		}

		public void Free()
		{
		}

		/// <summary>
		/// Lines whose every change is shown as the text of the control.
		/// </summary>
		internal static TStrings Metni(Control Sahip)
		{
			TStrings satirlar = new TStringList();
			satirlar.Degisti = () => Sahip.Text = string.Join(Environment.NewLine, satirlar.FListe);
			return satirlar;
		}
	}

	public class TStringList : TStrings
	{
	}

	/// <summary>
	/// An INI file, written at once on every change; bools are kept as 1 and 0.
	/// </summary>
	public class TIniFile
	{
		private string FDosya;
		private List<string> FSatirlar = new List<string>();

		public TIniFile(string FileName)
		{
			FDosya = SysUtils.YerelYol(FileName);
			if (File.Exists(FDosya))
			{
				FSatirlar.AddRange(File.ReadAllLines(FDosya));
			}
		}

		/// <summary>
		/// The line of Ident in Section, or -1; Son is the line after the section's last key, or -1
		/// when there is no such section.
		/// </summary>
		private int Bul(string Section, string Ident, out int Son)
		{
			bool bolumde = false;
			Son = -1;
			for (int i = 0; i < FSatirlar.Count; i++)
			{
				string satir = FSatirlar[i].Trim();
				int esit = satir.IndexOf('=');
				if (satir.StartsWith("["))
				{
					bolumde = string.Equals(satir, "[" + Section + "]", StringComparison.OrdinalIgnoreCase);
					if (bolumde)
					{
						Son = i + 1;
					}
				}
				else if (bolumde && esit > 0 && string.Equals(satir.Substring(0, esit).Trim(), Ident, StringComparison.OrdinalIgnoreCase))
				{
					return i;
				}
				else if (bolumde && satir != "")
				{
					Son = i + 1;
				}
			}
			return -1;
		}

		public string ReadString(string Section, string Ident, string Default)
		{
			int satir = Bul(Section, Ident, out _);
			return satir < 0 ? Default : FSatirlar[satir].Substring(FSatirlar[satir].IndexOf('=') + 1).Trim();
		}

		public int ReadInteger(string Section, string Ident, int Default)
		{
			return int.TryParse(ReadString(Section, Ident, ""), out int deger) ? deger : Default;
		}

		public bool ReadBool(string Section, string Ident, bool Default)
		{
			return ReadInteger(Section, Ident, Default ? 1 : 0) != 0;
		}

		public void WriteString(string Section, string Ident, string Value)
		{
			int satir = Bul(Section, Ident, out int son);
			if (satir >= 0)
			{
				FSatirlar[satir] = Ident + "=" + Value;
			}
			else if (son >= 0)
			{
				FSatirlar.Insert(son, Ident + "=" + Value);
			}
			else
			{
				FSatirlar.Add("[" + Section + "]");
				FSatirlar.Add(Ident + "=" + Value);
			}
			UpdateFile();
		}

		public void WriteInteger(string Section, string Ident, int Value)
		{
			WriteString(Section, Ident, Value.ToString());
		}

		public void WriteBool(string Section, string Ident, bool Value)
		{
			WriteString(Section, Ident, Value ? "1" : "0");
		}

		public void UpdateFile()
		{
			File.WriteAllLines(FDosya, FSatirlar);
		}

		public void Free()
		{
		}
	}

	public class TFont
	{
		private Control FSahip;

		internal TFont(Control Sahip)
		{
			FSahip = Sahip;
		}

		public TColor Color
		{
			set { FSahip.ForeColor = ColorTranslator.FromWin32((int)value); }
		}
	}

	public class TCustomForm : Form
	{
		public struct __n42ae3995bb5a27f8201ec102
		{
		}

		/// <summary>
		/// Builds the form from its view; OnCreate runs once the view is loaded.
		/// </summary>
		public TCustomForm(Component AOwner)
		{
			StartPosition = FormStartPosition.CenterScreen;
			TReader.Yukle(this);
		}

		/// <summary>
		/// CreateNew: a form without its view.
		/// </summary>
		public TCustomForm(Component AOwner, int Dummy, __n42ae3995bb5a27f8201ec102 FCreateInfo)
		{
		}

		public int ShowModal()
		{
			return (int)ShowDialog();
		}

		public void Free()
		{
			Dispose();
		}
	}

	public class TForm : TCustomForm
	{
		public TForm(Component AOwner) : base(AOwner)
		{
		}

		public TForm(Component AOwner, int Dummy, __n42ae3995bb5a27f8201ec102 FCreateInfo) : base(AOwner, Dummy, FCreateInfo)
		{
		}
	}

	public class TDataModule : Component
	{
		/// <summary>
		/// Freed, with its OnDestroy, when its owner is.
		/// </summary>
		public TDataModule(Component AOwner)
		{
			TReader.Yukle(this);
			if (AOwner != null)
			{
				AOwner.Disposed += (Sender, e) => Dispose();
			}
		}
	}

	public class TPanel : Panel
	{
	}

	public class TGroupBox : GroupBox
	{
	}

	public class TBevel : Panel
	{
	}

	public class TImage : PictureBox
	{
	}

	public class TCheckBox : CheckBox
	{
	}

	public class TPageControl : TabControl
	{
	}

	public class TTabSheet : TabPage
	{
	}

	public class TToolBar : FlowLayoutPanel
	{
	}

	public class TImageList : Component
	{
	}

	public class TLabel : Label
	{
		public TLabel()
		{
			AutoSize = true;
		}

		public string Caption
		{
			get { return Text; }
			set { Text = value; }
		}

		public new TFont Font => new TFont(this);
	}

	public class TEdit : TextBox
	{
		public new TFont Font => new TFont(this);

		/// <summary>
		/// A position before the start is taken as the start.
		/// </summary>
		public int SelStart
		{
			get { return SelectionStart; }
			set { SelectionStart = Math.Max(value, 0); }
		}

		public int SelLength
		{
			get { return SelectionLength; }
			set { SelectionLength = value; }
		}
	}

	public class TMemo : TextBox
	{
		public TMemo()
		{
			Multiline = true;
			ScrollBars = ScrollBars.Vertical;
			Lines = TStrings.Metni(this);
		}

		public new TStrings Lines { get; }
	}

	public class TRichEdit : RichTextBox
	{
		public TRichEdit()
		{
			Lines = TStrings.Metni(this);
		}

		public new TStrings Lines { get; }

		public int SelStart
		{
			get { return SelectionStart; }
			set { SelectionStart = value; }
		}
	}

	public class TBitBtn : Button
	{
		/// <summary>
		/// The default button is clicked by Enter.
		/// </summary>
		public bool Default
		{
			set
			{
				if (value)
				{
					FindForm().AcceptButton = this;
				}
			}
		}
	}

	public class TToolButton : Button
	{
		/// <summary>
		/// A VCL tool button never takes the focus, so Enter still reaches the form's default button.
		/// </summary>
		public TToolButton()
		{
			SetStyle(ControlStyles.Selectable, false);
		}

		public TToolButtonStyle Style
		{
			set
			{
				if (value == TToolButtonStyle.tbsSeparator)
				{
					Width = 8;
					Enabled = false;
					FlatStyle = FlatStyle.Flat;
					FlatAppearance.BorderSize = 0;
				}
			}
		}
	}

	/// <summary>
	/// One radio button an item; setting ItemIndex fires OnClick, as choosing an item does.
	/// </summary>
	public class TRadioGroup : GroupBox
	{
		private int FItemIndex = -1;

		public TRadioGroup()
		{
			Items.Degisti = Kur;
		}

		public TStrings Items { get; } = new TStringList();

		public int ItemIndex
		{
			get { return FItemIndex; }
			set
			{
				FItemIndex = value;
				if (value >= 0 && value < Controls.Count)
				{
					((RadioButton)Controls[value]).Checked = true;
				}
				OnClick(EventArgs.Empty);
			}
		}

		private void Kur()
		{
			Controls.Clear();
			for (int i = 0; i < Items.Count; i++)
			{
				int sira = i;
				RadioButton dugme = new RadioButton { Text = Items[i], Left = 10, Top = 20 + i * 24, Width = Width - 20, Checked = i == FItemIndex };
				dugme.CheckedChanged += (Sender, e) =>
				{
					if (dugme.Checked && FItemIndex != sira)
					{
						ItemIndex = sira;
					}
				};
				Controls.Add(dugme);
			}
		}
	}

	/// <summary>
	/// SubItems[0] is the first column after the caption.
	/// </summary>
	public class TListItem : ListViewItem
	{
		public TListItem()
		{
			SubItems.Degisti = () =>
			{
				while (base.SubItems.Count > 1)
				{
					base.SubItems.RemoveAt(1);
				}
				foreach (string alt in SubItems.FListe)
				{
					base.SubItems.Add(alt);
				}
			};
		}

		public string Caption
		{
			get { return Text; }
			set { Text = value; }
		}

		public new TStrings SubItems { get; } = new TStringList();

		/// <summary>
		/// With one item selected at a time, selecting an item leaves the others.
		/// </summary>
		public new bool Selected
		{
			get { return base.Selected; }
			set
			{
				if (value && !ListView.MultiSelect)
				{
					foreach (ListViewItem oge in ListView.Items)
					{
						oge.Selected = false;
					}
				}
				base.Selected = value;
			}
		}
	}

	public class TListItems
	{
		private ListView FListe;

		internal TListItems(ListView Liste)
		{
			FListe = Liste;
		}

		public TListItem Add()
		{
			TListItem oge = new TListItem();
			FListe.Items.Add(oge);
			return oge;
		}
	}

	/// <summary>
	/// In report style, one item selected at a time.
	/// </summary>
	public class TListView : ListView
	{
		public TListView()
		{
			View = View.Details;
			FullRowSelect = true;
			MultiSelect = false;
			HideSelection = false;
		}

		public new TListItems Items => new TListItems(this);

		public TListItem Selected => SelectedItems.Count > 0 ? (TListItem)SelectedItems[0] : null;
	}

	public class TStatusPanels
	{
		private StatusBar FCubuk;

		internal TStatusPanels(StatusBar Cubuk)
		{
			FCubuk = Cubuk;
		}

		public StatusBarPanel get_Items(int Index)
		{
			return FCubuk.Panels[Index];
		}

		public void Add(StatusBarPanel Panel)
		{
			FCubuk.Panels.Add(Panel);
		}
	}

	public class TStatusBar : StatusBar
	{
		public TStatusBar()
		{
			ShowPanels = true;
		}

		public new TStatusPanels Panels => new TStatusPanels(this);
	}

	public class TOpenDialog : Component
	{
		public string FileName { get; set; } = "";

		public string Filter { get; set; } = "";

		protected virtual FileDialog Pencere()
		{
			return new OpenFileDialog();
		}

		public bool Execute()
		{
			using (FileDialog pencere = Pencere())
			{
				pencere.Filter = Filter;
				pencere.FileName = FileName;
				if (pencere.ShowDialog() != DialogResult.OK)
				{
					return false;
				}
				FileName = pencere.FileName;
				return true;
			}
		}
	}

	public class TSaveDialog : TOpenDialog
	{
		protected override FileDialog Pencere()
		{
			return new SaveFileDialog();
		}
	}
}
