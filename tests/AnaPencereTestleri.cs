/*
 * Drives the main signing window through startup and command-line arguments. The tests check which
 * mode the radio group selects, which buttons are enabled, how the output name follows the input
 * name, which filters the file dialogs use and when the viewer opens. Each test asserts the number
 * Pencereler returns for an action, with handlers that read each window and click a button on it.
 */
using System.IO;
using System.Windows.Forms;
using formMain;
using Xunit;
using static Tests.TestKarti;

namespace Tests
{
	/// <summary>
	/// Tests in one xUnit collection never run in parallel, so tests marked "Kart" cannot race on
	/// shared static state such as DM1, the program parameters or the settings file.
	/// </summary>
	[Collection("Kart")]
	public class AnaPencereTestleri
	{
		[Fact]
		public void BaslangicSurumuGosterirVeCikisKapatir()
		{
			string durum = null;
			// Only the program name is passed, so Main starts with no file or mode arguments; the
			// one window counted is the main form, which the handler reads and closes with
			// BitBtn6.
			Borland.Delphi.Units.System.Parametreler = new[] { "Program.exe" };
			Assert.Equal(1, Pencereler(Program.Main, f =>
			{
				durum = ((TfrmMain)f).StatusBar1.Panels.get_Items(0).Text;
				Tikla(f, "BitBtn6");
			}));
			Assert.Equal("Uyarlama: 1.00 Derleme: 4", durum);
			// crt\CrtList.txt: the comment lines are left out, the test root's line kept.
			Assert.Equal(1, DataModule1.Units.DataModule1.DM1.SertifikaList.Count);
			Assert.Equal("N kok.crt", DataModule1.Units.DataModule1.DM1.SertifikaList[0]);
		}

		[Fact]
		public void KomutSatiriKipleri()
		{
			// Both the lowercase "imzala" and the uppercase "DOGRULA" below are expected to select
			// their mode: signing sets ItemIndex 1 and verifying sets 0, and the second argument
			// fills Edit2.
			TfrmMain imzala = AnaForm("/belgeler/rapor.xml", "/belgeler/imzali.dim", "imzala");
			Assert.Equal(1, imzala.RadioGroup1.ItemIndex);
			Assert.Equal("/belgeler/imzali.dim", imzala.Edit2.Text);
			TfrmMain dogrula = AnaForm(Belge(), "/belgeler/cikti.txt", "DOGRULA");
			Assert.Equal(0, dogrula.RadioGroup1.ItemIndex);
			Assert.True(dogrula.BitBtn4.Enabled);
			Assert.False(dogrula.BitBtn3.Enabled);
			Assert.Equal("/belgeler/cikti.txt", dogrula.Edit2.Text);
			// Enter, handed to the focused control as the message loop hands a key down, presses the
			// default Doğrula, which finds the output name and starts verifying.
			dogrula.Show();
			Application.DoEvents();
			// No window is expected here: the output name is already given, so verifying goes
			// straight to the log.
			Assert.Equal(0, Pencereler(() =>
			{
				Message enter = Message.Create(dogrula.ActiveControl.Handle, 0x100, (System.IntPtr)Keys.Enter, System.IntPtr.Zero);
				dogrula.ActiveControl.PreProcessMessage(ref enter);
			}));
			Assert.StartsWith("Belge doğrulanıyor", Gunluk(dogrula));
			dogrula.Close();
			// An empty output argument with OTOMATIKIMZALA is expected to lock the input box and
			// disable the mode group, browsing, verifying and BitBtn7.
			TfrmMain otomatik = AnaForm("/belgeler/rapor.xml", "", "OTOMATIKIMZALA");
			Assert.True(otomatik.Edit1.ReadOnly);
			Assert.False(otomatik.RadioGroup1.Enabled || otomatik.BitBtn2.Enabled || otomatik.BitBtn4.Enabled || otomatik.BitBtn7.Enabled);
			otomatik.Show();
			// DoEvents lets the messages queued by Show run, so the focus check sees the form
			// after it is shown.
			Application.DoEvents();
			Assert.True(otomatik.BitBtn3.Focused);
			otomatik.Close();
		}

		[Fact]
		public void KipSecimiDugmeleriVeCiktiAdiniBelirler()
		{
			TfrmMain ana = AnaForm();
			ana.Show();
			((RadioButton)ana.RadioGroup1.Controls[0]).PerformClick();
			Assert.False(ana.BitBtn3.Enabled);
			Assert.True(ana.BitBtn4.Enabled && !ana.BitBtn5.Enabled);
			ana.Edit1.Text = "/belgeler/rapor.v1.dim";
			// Only the last extension is swapped, so "rapor.v1.dim" becomes "rapor.v1.txt";
			// switching to signing mode recomputes Edit2 from the same input as "rapor.v1.dim".
			Assert.Equal("/belgeler/rapor.v1.txt", ana.Edit2.Text);
			ana.RadioGroup1.ItemIndex = 1;
			Assert.True(ana.BitBtn3.Enabled && ana.BitBtn5.Enabled && !ana.BitBtn4.Enabled);
			Assert.Equal("/belgeler/rapor.v1.dim", ana.Edit2.Text);
			ana.Edit1.Text = "/belgeler/uzantisiz";
			// A name with no extension gets ".dim" appended.
			Assert.Equal("/belgeler/uzantisiz.dim", ana.Edit2.Text);
			ana.Close();
		}

		[Fact]
		public void DosyaSecimiKipeGoreSuzer()
		{
			TfrmMain ana = AnaForm("/belgeler/rapor.dim", "", "DOGRULA");
			ana.Show();
			// No handler is given for the open dialog, and Edit1 is expected to keep its value
			// afterwards; in verify mode the filter lists .dim files first.
			Assert.Equal(1, Pencereler(ana.BitBtn2.PerformClick));
			Assert.Equal("*.dim|*.dim|*.*|*.*", ana.OpenDialog1.Filter);
			Assert.Equal("/belgeler/rapor.dim", ana.Edit1.Text);
			ana.RadioGroup1.ItemIndex = 1;
			// In signing mode both the open dialog and the BitBtn7 save dialog appear, and the
			// save dialog is preset to the output name derived from rapor.dim.
			Assert.Equal(2, Pencereler(() => { ana.BitBtn2.PerformClick(); ana.BitBtn7.PerformClick(); }));
			Assert.StartsWith("*.*|*.*|", ana.OpenDialog1.Filter);
			Assert.Equal("/belgeler/rapor.dim", ana.SaveDialog1.FileName);
			ana.Close();
		}

		[Fact]
		public void GoruntulemeYalnizXmlVeTxtAcar()
		{
			string metin = null;
			string belge = Belge();
			TfrmMain ana = AnaForm(belge, "", "IMZALA");
			ana.Show();
			// The viewer joins the document's lines with the platform newline, so the expected
			// text is rebuilt the same way.
			Assert.Equal(1, Pencereler(ana.BitBtn5.PerformClick, f =>
			{
				metin = ((formXMLGoruntuleme.TfrmXMLGoruntuleme)f).Memo1.Text;
				Tikla(f, "BitBtn1");
			}));
			Assert.Equal(string.Join(System.Environment.NewLine, File.ReadAllLines(belge)), metin);
			ana.Edit1.Text = Path.ChangeExtension(belge, ".pdf");
			// With a .pdf name, BitBtn5 is expected to open no window.
			Assert.Equal(0, Pencereler(ana.BitBtn5.PerformClick));
			ana.Close();
		}
	}
}
