/*
 * Settings dialog for the OCSP check and the smart-card library. FormCreate finds the program
 * folder and loads SignaxSet.ini from it into the check box, radio group and edit box. Picking a
 * card type fills in that card's library name. Saving reads the file again, overwrites three
 * values from the controls and writes it back.
 */
using Borland.Delphi;
using Borland.Delphi.Units;
using Borland.Vcl;
using Borland.Vcl.Units;
using formAyarlar;

namespace formAyarlar
{
	[TUnitName("formAyarlar")]
	public class TfrmAyarlar : TForm
	{
		public TPanel Panel1;

		public TCheckBox CheckBox1;

		public TBitBtn BitBtn1;

		public TBitBtn BitBtn2;

		public TRadioGroup RadioGroup1;

		public TLabel Label1;

		public TEdit Edit1;

		internal string UygulamaDizini;

		public TfrmAyarlar(System.ComponentModel.Component AOwner) : base(AOwner)
		{
		}

		public void RadioGroup1Click(object Sender)
		{
			// Indexes 0 to 6 map to fixed library names, and 5 clears the box. Any other index,
			// such as -1 for no choice, keeps the current text.
			switch (RadioGroup1.ItemIndex)
			{
				case 0:
					Edit1.Text = "siecap11.dll";
					break;
				case 1:
					Edit1.Text = "cmP11.dll";
					break;
				case 2:
					Edit1.Text = "kpkcs11hash.dll";
					break;
				case 3:
					Edit1.Text = "gclib.dll";
					break;
				case 4:
					Edit1.Text = "OCSCryptolib_P11.dll";
					break;
				case 5:
					Edit1.Text = "";
					break;
				case 6:
					Edit1.Text = "akisp11.dll";
					break;
			}
		}

		public void BitBtn1Click(object Sender)
		{
			UntSignaXSettings.TSignaXSettings uSignaXSettings;
			uSignaXSettings = new UntSignaXSettings.TSignaXSettings(UygulamaDizini + "SignaxSet.ini");
			// Read first so the proxy values, which this form does not show, go back to the file
			// unchanged when Yaz writes every key.
			uSignaXSettings.Oku();
			uSignaXSettings.OCSPAktif = CheckBox1.Checked;
			uSignaXSettings.AkilliKartTipi = RadioGroup1.ItemIndex;
			uSignaXSettings.AkilliKartDLL = Edit1.Text;
			uSignaXSettings.Yaz();
			uSignaXSettings.Free();
			Dialogs.ShowMessage("Ayarlar kaydedildi...");
			Close();
		}

		public void FormCreate(object Sender)
		{
			UygulamaDizini = SysUtils.ExtractFilePath(Forms.Application.ExeName);
			UntSignaXSettings.TSignaXSettings uSignaXSettings;
			uSignaXSettings = new UntSignaXSettings.TSignaXSettings(UygulamaDizini + "SignaxSet.ini");
			uSignaXSettings.Oku();
			CheckBox1.Checked = uSignaXSettings.OCSPAktif;
			RadioGroup1.ItemIndex = uSignaXSettings.AkilliKartTipi;
			Edit1.Text = uSignaXSettings.AkilliKartDLL;
			uSignaXSettings.Free();
		}

		public void BitBtn2Click(object Sender)
		{
			Close();
		}
	}
}
