/*
 * Checks three secondary forms opened from the main window. The settings form writes its choices
 * to SignaxSet.ini and reads them back, the PIN pad edits and clears the stored PIN, and the about
 * box shows the version string. The handler passed to Pencereler drives each form's controls.
 */
using System.IO;
using formAyarlar;
using formMain;
using formPinGir;
using Xunit;
using static Tests.TestKarti;

namespace Tests
{
	[Collection("Kart")]
	public class FormTestleri
	{
		[Fact]
		public void AyarlarKaydedilirVeGeriOkunur()
		{
			string kutuphane = null;
			string bos = null;
			bool ocsp = true;
			int tip = -1;
			// A proxy value is written before the form runs, so the later check shows that saving
			// from the form keeps a key written outside it.
			UntSignaXSettings.TSignaXSettings ayar = new UntSignaXSettings.TSignaXSettings(Klasor + "SignaxSet.ini");
			ayar.Oku();
			ayar.ProxySunucu = "vekil.ornek.local";
			ayar.Yaz();
			TfrmMain ana = AnaForm();
			// Two windows are expected: the settings form, then a second one that is closed
			// directly.
			Assert.Equal(2, Pencereler(() => ana.ToolButton2Click(null), f =>
			{
				TfrmAyarlar ayarlar = (TfrmAyarlar)f;
				// Library choice 6 fills Edit1 with a fixed file name, while choice 5 leaves it
				// empty for a path typed by hand.
				ayarlar.RadioGroup1.ItemIndex = 6;
				kutuphane = ayarlar.Edit1.Text;
				ayarlar.RadioGroup1.ItemIndex = 5;
				bos = ayarlar.Edit1.Text;
				ayarlar.Edit1.Text = "/usr/lib/baska/libp11.so";
				ayarlar.CheckBox1.Checked = false;
				Tikla(f, "BitBtn1");
			}, f => f.Close()));
			Assert.Equal("akisp11.dll", kutuphane);
			Assert.Equal("", bos);
			Assert.Contains("OCSPAktif=0", File.ReadAllLines(Klasor + "SignaxSet.ini"));
			Assert.Contains("ProxySunucu=vekil.ornek.local", File.ReadAllLines(Klasor + "SignaxSet.ini"));
			// Reopening gives one window whose controls come back from the ini: OCSP off, choice 5
			// and the typed path.
			Assert.Equal(1, Pencereler(() => ana.ToolButton2Click(null), f =>
			{
				TfrmAyarlar ayarlar = (TfrmAyarlar)f;
				ocsp = ayarlar.CheckBox1.Checked;
				tip = ayarlar.RadioGroup1.ItemIndex;
				kutuphane = ayarlar.Edit1.Text;
				Tikla(f, "BitBtn2");
			}));
			Assert.False(ocsp);
			Assert.Equal(5, tip);
			Assert.Equal("/usr/lib/baska/libp11.so", kutuphane);
		}

		[Fact]
		public void PinTuslariSilVeIptal()
		{
			string pin = null;
			// A stored PIN is set first, so the test can show that cancelling with BitBtn12 clears
			// it.
			DataModule1.Units.DataModule1.DM1.PinKodu = "1234";
			formPinGir.Units.formPinGir.frmPinGir = new TfrmPinGir(null);
			Assert.Equal(1, Pencereler(() => formPinGir.Units.formPinGir.frmPinGir.ShowModal(), f =>
			{
				TfrmPinGir pinGir = (TfrmPinGir)f;
				Tikla(f, "BitBtn7");
				Tikla(f, "BitBtn10");
				Tikla(f, "BitBtn9");
				// Three key presses and two deletes, one with the caret at 1 and one at 0, are
				// expected to leave "09" in the box.
				pinGir.EditPassword.SelStart = 1;
				Tikla(f, "BitBtn11");
				pinGir.EditPassword.SelStart = 0;
				Tikla(f, "BitBtn11");
				pin = pinGir.EditPassword.Text;
				Tikla(f, "BitBtn12");
			}));
			Assert.Equal("09", pin);
			Assert.Equal("", DataModule1.Units.DataModule1.DM1.PinKodu);
		}

		[Fact]
		public void HakkindaSurumuGosterir()
		{
			string surum = null;
			// The about box is expected to carry the same version text as the main window's status
			// bar.
			Assert.Equal(1, Pencereler(() => AnaForm().ToolButton6Click(null), f =>
			{
				surum = ((formProgramHakkinda.TfrmProgramHakkinda)f).LblVersion.Caption;
				Tikla(f, "BitBtn1");
			}));
			Assert.Equal("Uyarlama: 1.00 Derleme: 4", surum);
		}
	}
}
