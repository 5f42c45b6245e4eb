/*
 * On-screen PIN keypad. BitBtn1 to BitBtn9 append the digits 1 to 9 and BitBtn10 appends 0, always
 * at the end of EditPassword. BitBtn11 deletes the character before the caret. The two closing
 * buttons leave the outcome in DM1.PinKodu: the typed text on accept, or an empty string on
 * cancel.
 */
using System.ComponentModel;
using Borland.Delphi;
using Borland.Delphi.Units;
using Borland.Vcl;
using Borland.Vcl.Units;
using DataModule1.Units;

namespace formPinGir
{
	/// <summary>
	/// Ekrandaki rakemlara tıklayarak Pin numarasını hazırlayabilirsiniz, ya da klavyeden rakamları yazarakda işlemleri tamamlayabilirsiniz.
	/// </summary>
	[TUnitName("formPinGir")]
	public class TfrmPinGir : TForm
	{
		public TLabel Label1;
		public TBitBtn BitBtn1;
		public TBitBtn BitBtn2;
		public TBitBtn BitBtn3;
		public TBitBtn BitBtn4;
		public TBitBtn BitBtn5;
		public TBitBtn BitBtn6;
		public TBitBtn BitBtn7;
		public TBitBtn BitBtn8;
		public TBitBtn BitBtn9;
		public TBitBtn BitBtn10;
		public TBitBtn BitBtn11;
		public TEdit EditPassword;
		public TBitBtn BitBtn12;
		public TBitBtn BitBtn13;
		public TBevel Bevel1;
		public TBevel Bevel2;
		public TBevel Bevel3;
		public TBevel Bevel4;
		public TBevel Bevel5;
		public TBevel Bevel6;
		public TBevel Bevel7;
		public TBevel Bevel8;
		public TBevel Bevel9;
		public TBevel Bevel10;
		public TBevel Bevel11;
		public TImage Image1;

		[TIdentifier("CreateNew")]
		public TfrmPinGir(Component AOwner, int Dummy = 0, TCustomForm.__n42ae3995bb5a27f8201ec102 FCreateInfo = default(TCustomForm.__n42ae3995bb5a27f8201ec102)) : base(AOwner, Dummy, FCreateInfo)
		{
		}

		public TfrmPinGir(Component AOwner) : base(AOwner)
		{
		}

		/// <summary>
		/// Cancel stores an empty string. Accepting an empty field also stores an empty string.
		/// </summary>
		public void BitBtn12Click(object Sender)
		{
			DataModule1.Units.DataModule1.DM1.PinKodu = "";
			Close();
		}

		public void BitBtn13Click(object Sender)
		{
			// Stores the text exactly as entered, with no length or digit check in this form.
			DataModule1.Units.DataModule1.DM1.PinKodu = EditPassword.Text;
			Close();
		}

		public void BitBtn11Click(object Sender)
		{
			// The caret position is saved before Text is reassigned below. A byte holds 0 to 255.
			byte imlecKonumu = (byte)EditPassword.SelStart;
			if (EditPassword.SelStart > 0)
			{
				// This removes the character just before the caret. For example, with text "1234"
				// and SelStart 2, it keeps Copy(1,1) "1" plus Copy(3,...) "34", giving "134" with
				// the caret moved to 1.
				EditPassword.Text = Borland.Delphi.Units.System.Copy(EditPassword.Text, 1, EditPassword.SelStart - 1) +
					Borland.Delphi.Units.System.Copy(EditPassword.Text, EditPassword.SelStart + 1, EditPassword.Text?.Length ?? 0);
			}

			// Focus returns to the edit so keyboard typing can continue. SelLength 0 leaves a
			// caret with no selection.
			EditPassword.SetFocus();
			EditPassword.SelStart = imlecKonumu - 1;
			EditPassword.SelLength = 0;
		}

		public void BitBtn10Click(object Sender)
		{
			// Each digit button follows this pattern. It appends at the end whatever the caret
			// position, then moves the caret to the end with no selection.
			EditPassword.Text = EditPassword.Text + "0";
			EditPassword.SetFocus();
			EditPassword.SelStart = EditPassword.Text?.Length ?? 0;
			EditPassword.SelLength = 0;
		}

		public void BitBtn9Click(object Sender)
		{
			EditPassword.Text = EditPassword.Text + "9";
			EditPassword.SetFocus();
			EditPassword.SelStart = EditPassword.Text?.Length ?? 0;
			EditPassword.SelLength = 0;
		}

		public void BitBtn8Click(object Sender)
		{
			EditPassword.Text = EditPassword.Text + "8";
			EditPassword.SetFocus();
			EditPassword.SelStart = EditPassword.Text?.Length ?? 0;
			EditPassword.SelLength = 0;
		}

		public void BitBtn7Click(object Sender)
		{
			EditPassword.Text = EditPassword.Text + "7";
			EditPassword.SetFocus();
			EditPassword.SelStart = EditPassword.Text?.Length ?? 0;
			EditPassword.SelLength = 0;
		}

		public void BitBtn6Click(object Sender)
		{
			EditPassword.Text = EditPassword.Text + "6";
			EditPassword.SetFocus();
			EditPassword.SelStart = EditPassword.Text?.Length ?? 0;
			EditPassword.SelLength = 0;
		}

		public void BitBtn5Click(object Sender)
		{
			EditPassword.Text = EditPassword.Text + "5";
			EditPassword.SetFocus();
			EditPassword.SelStart = EditPassword.Text?.Length ?? 0;
			EditPassword.SelLength = 0;
		}

		public void BitBtn4Click(object Sender)
		{
			EditPassword.Text = EditPassword.Text + "4";
			EditPassword.SetFocus();
			EditPassword.SelStart = EditPassword.Text?.Length ?? 0;
			EditPassword.SelLength = 0;
		}

		public void BitBtn3Click(object Sender)
		{
			EditPassword.Text = EditPassword.Text + "3";
			EditPassword.SetFocus();
			EditPassword.SelStart = EditPassword.Text?.Length ?? 0;
			EditPassword.SelLength = 0;
		}

		public void BitBtn2Click(object Sender)
		{
			EditPassword.Text = EditPassword.Text + "2";
			EditPassword.SetFocus();
			EditPassword.SelStart = EditPassword.Text?.Length ?? 0;
			EditPassword.SelLength = 0;
		}

		public void BitBtn1Click(object Sender)
		{
			EditPassword.Text = EditPassword.Text + "1";
			EditPassword.SetFocus();
			EditPassword.SelStart = EditPassword.Text?.Length ?? 0;
			EditPassword.SelLength = 0;
		}
	}
}
