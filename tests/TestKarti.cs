using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Borland.Vcl.Units;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>
	/// The test card that stubs/testkarti.sh makes for the program beside these tests, its OCSP
	/// responder, and DM1 made as the start makes it.
	/// </summary>
	public class TestKarti : IDisposable
	{
		public static readonly string Klasor = SysUtils.ExtractFilePath(Forms.Application.ExeName);
		public static readonly string KartKlasoru = Path.Combine(Path.GetTempPath(), "testkarti" + Process.GetCurrentProcess().Id);
		private Process FOcsp;

		public TestKarti()
		{
			Process.Start(new ProcessStartInfo("bash", "testkarti.sh " + KartKlasoru + " " + Klasor) { UseShellExecute = false, WorkingDirectory = Klasor }).WaitForExit();
			Environment.SetEnvironmentVariable("SOFTHSM2_CONF", KartKlasoru + "/softhsm2.conf");
			FOcsp = Process.Start(new ProcessStartInfo("bash", "testkarti.sh --ocsp " + KartKlasoru) { UseShellExecute = false, WorkingDirectory = Klasor, RedirectStandardOutput = true });
			// "ACCEPT ..." once it listens; a probing connection would hang the responder.
			FOcsp.StandardOutput.ReadLine();
			DataModule1.Units.DataModule1.DM1 = new DataModule1.TDM1(Forms.Application);
		}

		public void Dispose()
		{
			if (!FOcsp.HasExited)
			{
				FOcsp.Kill();
			}
		}

		public static void Ayarla(bool OCSPAktif, string AkilliKartDLL = "/usr/lib/softhsm/libsofthsm2.so")
		{
			UntSignaXSettings.TSignaXSettings ayar = new UntSignaXSettings.TSignaXSettings(Klasor + "SignaxSet.ini");
			ayar.Oku();
			ayar.OCSPAktif = OCSPAktif;
			ayar.AkilliKartDLL = AkilliKartDLL;
			ayar.Yaz();
		}

		/// <summary>
		/// The main form as the start makes it, started with these arguments.
		/// </summary>
		public static formMain.TfrmMain AnaForm(params string[] Parametreler)
		{
			Borland.Delphi.Units.System.Parametreler = new[] { "Program.exe" }.Concat(Parametreler).ToArray();
			return formMain.Units.formMain.frmMain = new formMain.TfrmMain(Forms.Application);
		}

		/// <summary>
		/// Runs Eylem while a timer answers, in order, each window that it opens; a window beyond
		/// the answers is closed. Returns how many windows opened.
		/// </summary>
		public static int Pencereler(Action Eylem, params Action<Form>[] Yanitlar)
		{
			List<Form> acilan = new List<Form>();
			using (System.Windows.Forms.Timer zamanlayici = new System.Windows.Forms.Timer { Interval = 100 })
			{
				zamanlayici.Tick += (Sender, e) =>
				{
					Form pencere = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && !acilan.Contains(f));
					if (pencere != null)
					{
						acilan.Add(pencere);
						// Answered after the tick, so the timer ticks on in a window the answer opens.
						pencere.BeginInvoke(acilan.Count <= Yanitlar.Length ? Yanitlar[acilan.Count - 1] : f => f.Close(), pencere);
					}
				};
				zamanlayici.Start();
				Eylem();
			}
			return acilan.Count;
		}

		public static void Tikla(Form Pencere, string Dugme)
		{
			((Button)Pencere.Controls.Find(Dugme, true)[0]).PerformClick();
		}

		public static string Belge(string Ad = "belge.xml")
		{
			string dosya = Path.Combine(KartKlasoru, Guid.NewGuid().ToString("N"), Ad);
			Directory.CreateDirectory(Path.GetDirectoryName(dosya));
			File.WriteAllText(dosya, "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<belge>Ödeme: 1500 TL</belge>\n");
			return dosya;
		}

		/// <summary>
		/// Signs Dosya from the shown main form with the Sira'th certificate, the PIN typed on the keypad
		/// (S: its delete button).
		/// </summary>
		public static formMain.TfrmMain Imzala(string Dosya, string Pin, string Kip = "IMZALA", int Sira = 0)
		{
			formMain.TfrmMain ana = AnaForm(Dosya, Path.ChangeExtension(Dosya, ".dim"), Kip);
			ana.Show();
			Pencereler(ana.BitBtn3.PerformClick, f =>
			{
				((ListView)((formImzaAt.TfrmImzaAt)f).ListView1).Items[Sira].Selected = true;
				Tikla(f, "BitBtn2");
			}, f =>
			{
				foreach (char rakam in Pin)
				{
					Tikla(f, rakam == 'S' ? "BitBtn11" : rakam == '0' ? "BitBtn10" : "BitBtn" + rakam);
				}
				Tikla(f, "BitBtn13");
			});
			return ana;
		}

		public static string Gunluk(formMain.TfrmMain Ana)
		{
			return string.Join("\n", Enumerable.Range(0, Ana.MesajKonsol.Lines.Count).Select(i => Ana.MesajKonsol.Lines[i]));
		}
	}

	[CollectionDefinition("Kart")]
	public class KartKoleksiyonu : ICollectionFixture<TestKarti>
	{
	}
}
