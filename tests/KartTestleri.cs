/*
 * Runs the certificate, signing and verification windows, with OCSP switched on or off by the
 * first argument to Ayarla. Certificate tests read list views into rows of strings. Signing tests
 * check the log lines and whether the .dim file appears. Verification tests check the signer
 * details shown, the OCSP label and whether the original document is written back, and one test
 * corrupts a signed file to show that verification fails and writes nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Borland.Vcl;
using formImzaDogrula;
using formMain;
using formSertifikaBilgileri;
using formSertifikalar;
using Xunit;
using static Tests.TestKarti;

namespace Tests
{
	[Collection("Kart")]
	public class KartTestleri
	{
		/// <summary>
		/// WinForms counts an item's own text as SubItems[0], so each row array starts with the
		/// first column.
		/// </summary>
		private static List<string[]> Satirlar(ListView Liste)
		{
			return Liste.Items.Cast<ListViewItem>().Select(o => o.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(a => a.Text).ToArray()).ToList();
		}

		/// <summary>
		/// Returns the list rows followed by one extra row holding the selected caption, or null
		/// when nothing is selected, so the last entry always describes the selection.
		/// </summary>
		private static List<string[]> Sertifikalar()
		{
			List<string[]> satirlar = null;
			Pencereler(() => AnaForm().ToolButton1Click(null), f =>
			{
				satirlar = Satirlar(((TfrmSertifikalar)f).ListView1);
				satirlar.Add(new[] { ((TfrmSertifikalar)f).ListView1.Selected?.Caption });
				Tikla(f, "BitBtn1");
			});
			return satirlar;
		}

		[Fact]
		public void SertifikalarListelenirBilinmeyenKutuphaneBosBirakir()
		{
			Ayarla(false);
			List<string[]> satirlar = Sertifikalar();
			// The three rows are two certificates plus the selection row; the date column is
			// expected to start with the day 730 days from today.
			Assert.Equal(3, satirlar.Count);
			Assert.Equal(new[] { "Ayşe Yılmaz", "Test Kök ESHS" }, satirlar[0].Take(2));
			Assert.Equal(new[] { "Mehmet Öztürk", "Test Kök ESHS" }, satirlar[1].Take(2));
			Assert.Equal(new[] { "0", "1" }, satirlar[1].Skip(3));
			Assert.Equal(DateTime.Now.AddDays(730).ToString("dd.MM.yyyy"), satirlar[0][2].Substring(0, 10));
			// The selection row shows that the second certificate is selected when the list opens.
			Assert.Equal("Mehmet Öztürk", satirlar[2][0]);
			// With the siecap11.dll library no certificate is listed, so only the selection row,
			// holding null, is left.
			Ayarla(false, "siecap11.dll");
			Assert.Equal(new[] { (string)null }, Sertifikalar().Single());
		}

		[Fact]
		public void SertifikaBilgileriGecerliVeIptalEdilmis()
		{
			List<string> durumlar = new List<string>();
			List<string[]> bilgiler = null;
			string secilen = null;
			// Runs once for each information window; bilgiler and secilen are filled only on the
			// first call because ?? keeps the earlier value, while durumlar gets every window's
			// status.
			Action<Form> bilgi = f =>
			{
				TfrmSertifikaBilgileri pencere = (TfrmSertifikaBilgileri)f;
				durumlar.Add(pencere.Label1.Caption);
				bilgiler = bilgiler ?? Satirlar(pencere.ListView1);
				((TListItem)((ListView)pencere.ListView1).Items[9]).Selected = true;
				// Selecting row 9 puts that row's text in Memo1; for the first certificate this is
				// the key usage list.
				secilen = secilen ?? pencere.Memo1.Text;
				Tikla(f, "BitBtn1");
			};
			Ayarla(true);
			// The list window plus one information window per BitBtn3 click, for items 0 and 1,
			// make the three windows.
			Assert.Equal(3, Pencereler(() => AnaForm().ToolButton1Click(null), f =>
			{
				ListView liste = ((TfrmSertifikalar)f).ListView1;
				((TListItem)liste.Items[0]).Selected = true;
				Tikla(f, "BitBtn3");
				((TListItem)liste.Items[1]).Selected = true;
				Tikla(f, "BitBtn3");
				Tikla(f, "BitBtn1");
			}, bilgi, bilgi));
			// The first certificate is expected to check as valid and the second as invalid.
			Assert.Equal(new[] { "İmza geçerli", "İmza geçersiz!" }, durumlar);
			Assert.Equal(12, bilgiler.Count);
			Assert.All(bilgiler, satir => Assert.NotEqual("", satir[1]));
			// Row 0 is skipped; rows 1 to 4 hold the serial number, the qualified statement, the
			// owner's name and the identity number, and row 11 holds the key length in bits.
			Assert.Equal(new[] { "03E9", "Sertifika Nitelikli", "Ayşe Yılmaz", "12345678901" }, bilgiler.Skip(1).Take(4).Select(satir => satir[1]));
			Assert.Contains("e-posta: ayse@ornek.com.tr", bilgiler[5][1]);
			Assert.Equal("Sayısal İmza, İnkâr Edilemezlik", secilen);
			Assert.Equal("2048", bilgiler[11][1]);
		}

		[Fact]
		public void ImzalaDimYazarVeOtomatikKipteKapanir()
		{
			Ayarla(true);
			string belge = Belge();
			// In OTOMATIKIMZALA mode, signing with OCSP on is expected to write the .dim next to
			// the document and then dispose the form.
			TfrmMain ana = Imzala(belge, "1235S4", "OTOMATIKIMZALA");
			string gunluk = Gunluk(ana);
			Assert.Contains("OCSP kontrolüne göre sertifika geçerli.", gunluk);
			Assert.Contains("Login başarılı", gunluk);
			Assert.Contains("İmza sertifika sahibi: Ayşe Yılmaz", gunluk);
			Assert.Contains("Doğrulama Sonucu imza geçerli.", gunluk);
			Assert.EndsWith("Dosya imzalandı: " + Path.ChangeExtension(belge, ".dim"), gunluk);
			Assert.True(File.Exists(Path.ChangeExtension(belge, ".dim")));
			Assert.True(ana.IsDisposed);
		}

		[Fact]
		public void YanlisPinKalanHakkiYazarVeDosyaYazmaz()
		{
			Ayarla(false);
			string belge = Belge();
			// A wrong PIN must stop before signing, log the remaining attempts and leave no .dim
			// file.
			TfrmMain ana = Imzala(belge, "9999");
			string gunluk = Gunluk(ana);
			Assert.Contains("Login başarısız", gunluk);
			Assert.Contains("PİN KODU HATALI! KALAN PİN DENEME HAK SAYISI: ", gunluk);
			Assert.EndsWith("UYARI: DOSYA İMZALANAMADI!", gunluk);
			Assert.False(File.Exists(Path.ChangeExtension(belge, ".dim")));
			ana.Close();
			// The card signs, but the signature file cannot be written.
			belge = Belge();
			// A directory with the .dim name makes writing the signature fail after a successful
			// login.
			Directory.CreateDirectory(Path.ChangeExtension(belge, ".dim"));
			ana = Imzala(belge, "1234");
			gunluk = Gunluk(ana);
			Assert.Contains("Login başarılı", gunluk);
			Assert.EndsWith("UYARI: DOSYA İMZALANAMADI!", gunluk);
			ana.Close();
		}

		[Fact]
		public void DogrulaBilgileriGosterirVeBelgeyiYazar()
		{
			List<string[]> bilgiler = null;
			List<string> ocsp = new List<string>();
			string belge = Belge();
			string cikti = Path.ChangeExtension(belge, ".txt");
			Ayarla(true);
			Imzala(belge, "1234").Close();
			TfrmMain ana = AnaForm(Path.ChangeExtension(belge, ".dim"), cikti, "DOGRULA");
			ana.Show();
			// BitBtn2 in the verify window is expected to write the signed content to the output,
			// byte for byte the original document.
			Assert.Equal(1, Pencereler(ana.BitBtn4.PerformClick, f =>
			{
				bilgiler = Satirlar(((TfrmImzaDogrula)f).ListView1);
				ocsp.Add(((TfrmImzaDogrula)f).Label5.Caption);
				Tikla(f, "BitBtn2");
			}));
			Assert.Equal(File.ReadAllBytes(belge), File.ReadAllBytes(cikti));
			Assert.Equal(new[] { "Ayşe Yılmaz", "ayse@ornek.com.tr", "Test Kök ESHS", "Sayısal İmza, İnkâr Edilemezlik", "03E9" }, bilgiler.Take(5).Select(satir => satir[1]));
			Assert.StartsWith(DateTime.Now.ToString("dd.MM.yyyy"), bilgiler[5][1]);
			File.Delete(cikti);
			Ayarla(false);
			// With OCSP off the label says so, and closing through BitBtn1 must leave the deleted
			// output file absent.
			Assert.Equal(1, Pencereler(ana.BitBtn4.PerformClick, f =>
			{
				ocsp.Add(((TfrmImzaDogrula)f).Label5.Caption);
				Tikla(f, "BitBtn1");
			}));
			Assert.Equal(new[] { "OCSP sertifika geçerli", "OCSP aktif değil!" }, ocsp);
			Assert.False(File.Exists(cikti));
			ana.Close();
		}

		[Fact]
		public void DegistirilmisImzaGecersizBosCiktiUyarilir()
		{
			string belge = Belge();
			string imzali = Path.ChangeExtension(belge, ".dim");
			Ayarla(false);
			Imzala(belge, "1234").Close();
			byte[] imza = File.ReadAllBytes(imzali);
			// Code page 28591 maps each byte to one character, so the string index of "1500" is
			// also its byte offset; flipping one bit there alters the signed file.
			imza[Encoding.GetEncoding(28591).GetString(imza).IndexOf("1500")] ^= 1;
			File.WriteAllBytes(imzali, imza);
			TfrmMain ana = AnaForm(imzali, "", "DOGRULA");
			ana.Show();
			// With an empty output name, one window opens and nothing is logged.
			Assert.Equal(1, Pencereler(ana.BitBtn4.PerformClick));
			Assert.Equal(0, ana.MesajKonsol.Lines.Count);
			ana.Edit2.Text = Path.ChangeExtension(belge, ".txt");
			// With an output name, no window opens, the failure is logged and no output file is
			// written.
			Assert.Equal(0, Pencereler(ana.BitBtn4.PerformClick));
			Assert.Contains("Doğrulama işleminde sorun oluştu. Neden: ", Gunluk(ana));
			Assert.False(File.Exists(ana.Edit2.Text));
			ana.Close();
		}
	}
}
