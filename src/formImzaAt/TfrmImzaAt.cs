/*
 * Lets the user pick a smart card certificate for signing. On creation, the form shows the
 * document named in DM1.GoruntulenecekDosyaAdi when it is an .xml or .txt file. It then loads the
 * card vendor library named in SignaxSet.ini and loads root certificates listed in
 * DM1.SertifikaList from the crt folder. It lists every certificate on every slot whose session
 * opens. The buttons copy the chosen row's slot and certificate indexes back into DM1, where the
 * caller reads them after the form closes.
 */
using System.ComponentModel;
using Borland.Delphi;
using Borland.Delphi.Units;
using Borland.Vcl;
using Borland.Vcl.Units;
using DataModule1.Units;
using formSertifikaBilgileri.Units;

namespace formImzaAt
{
	/// <summary>
	/// Akıllı kart üzerinde imzalama işlemi yaptırmak istediğiniz sertifikanızı seçip imzalama işlemini belirlediniz -Tamam- butonu ile devam ediniz.
	/// </summary>
	[TUnitName("formImzaAt")]
	public class TfrmImzaAt : TForm
	{
		public TLabel Label1;
		public TPanel Panel1;
		public TLabel Label2;
		public TListView ListView1;
		public TBitBtn BitBtn1;
		public TBitBtn BitBtn2;
		public TBitBtn BitBtn3;
		public TPanel Panel2;
		public TMemo Memo1;
		public TLabel Label3;
		public TLabel Label4;

		[TIdentifier("CreateNew")]
		public TfrmImzaAt(Component AOwner, int Dummy = 0, TCustomForm.__n42ae3995bb5a27f8201ec102 FCreateInfo = default(TCustomForm.__n42ae3995bb5a27f8201ec102)) : base(AOwner, Dummy, FCreateInfo)
		{
		}

		public TfrmImzaAt(Component AOwner) : base(AOwner)
		{
		}

		/// <summary>
		/// SubItems[2] and SubItems[3] hold the slot and certificate indexes that FormCreate
		/// appended as text, after the root name and the expiry time. SertifikaSecildi is set to
		/// true only on this path. With no selection, the form closes and leaves the flag as it
		/// was.
		/// </summary>
		public void BitBtn2Click(object Sender)
		{
			if (ListView1.Selected != null)
			{
				DataModule1.Units.DataModule1.DM1.SlotId = System.Convert.ToInt32(ListView1.Selected.SubItems[2]);
				DataModule1.Units.DataModule1.DM1.CertNo = System.Convert.ToInt32(ListView1.Selected.SubItems[3]);
				DataModule1.Units.DataModule1.DM1.SertifikaSecildi = true;
				Close();
			}
			else
			{
				Borland.Vcl.Units.Dialogs.ShowMessage("HATA: Sertifika seçimi yapılmamış! Devam edilemez...");
				Close();
			}
		}

		/// <summary>
		/// Closes without writing anything to DM1, so SertifikaSecildi keeps its previous value.
		/// </summary>
		public void BitBtn1Click(object Sender)
		{
			Close();
		}

		/// <summary>
		/// Stores the same slot and certificate indexes as BitBtn2Click, so the details form can
		/// read them from DM1. Does nothing when no row is selected.
		/// </summary>
		public void BitBtn3Click(object Sender)
		{
			if (ListView1.Selected != null)
			{
				DataModule1.Units.DataModule1.DM1.SlotId = System.Convert.ToInt32(ListView1.Selected.SubItems[2]);
				DataModule1.Units.DataModule1.DM1.CertNo = System.Convert.ToInt32(ListView1.Selected.SubItems[3]);
				formSertifikaBilgileri.Units.formSertifikaBilgileri.frmSertifikaBilgileri = new formSertifikaBilgileri.TfrmSertifikaBilgileri(this);
				try
				{
					formSertifikaBilgileri.Units.formSertifikaBilgileri.frmSertifikaBilgileri.ShowModal();
				}
				finally
				{
					// Free runs in finally, so the details form is released even if ShowModal
					// raises.
					formSertifikaBilgileri.Units.formSertifikaBilgileri.frmSertifikaBilgileri.Free();
				}

				ListView1.SetFocus();
			}
		}

		public void FormCreate(object Sender)
		{
			// Path of the crt folder beside the executable. Each root certificate file name from
			// SertifikaList is appended to it.
			var crtKlasoru = Borland.Vcl.Units.SysUtils.ExtractFilePath(Borland.Vcl.Units.Forms.Application.ExeName) + "crt\\";
			// The extension is upper-cased before an ordinal compare, so "a.Xml" gives ".XML" and
			// matches. Other extensions leave Label4 and Memo1 untouched.
			if (string.CompareOrdinal(Borland.Vcl.Units.SysUtils.UpperCase(Borland.Vcl.Units.SysUtils.ExtractFileExt(DataModule1.Units.DataModule1.DM1.GoruntulenecekDosyaAdi)), ".XML") == 0 ||
				string.CompareOrdinal(Borland.Vcl.Units.SysUtils.UpperCase(Borland.Vcl.Units.SysUtils.ExtractFileExt(DataModule1.Units.DataModule1.DM1.GoruntulenecekDosyaAdi)), ".TXT") == 0)
			{
				Label4.Caption = "İmzalanacak Belge: " + DataModule1.Units.DataModule1.DM1.GoruntulenecekDosyaAdi;
				Memo1.Lines.LoadFromFile(DataModule1.Units.DataModule1.DM1.GoruntulenecekDosyaAdi);
			}

			var kartImza = new ActiveX_IMZA_APILib.KartImzaP11Class();
			// The signing object is initialised here, before any card call.
			kartImza.imzaNesnesiOlustur();
			var ayarlar = new UntSignaXSettings.TSignaXSettings(Borland.Vcl.Units.SysUtils.ExtractFilePath(Borland.Vcl.Units.Forms.Application.ExeName) + "SignaxSet.ini");
			ayarlar.Oku();
			// The settings object is freed right after this call, because only AkilliKartDLL is
			// used from it.
			short sonuc = kartImza.akilliKartFirmaKutuphanesiYukle(ayarlar.AkilliKartDLL);
			ayarlar.Free();
			// If the vendor library fails to load, the object is freed and the list stays empty.
			if (sonuc != kartImza.ISLEM_TAMAM)
			{
				TObjectHelper.Free(kartImza);
				return;
			}

			short slotSayisi = kartImza.slotSayisiAl();
			var sertifikaList = DataModule1.Units.DataModule1.DM1.SertifikaList;
			int sertifikaListSayisi = sertifikaList.Count;
			for (int i = 0; i < sertifikaListSayisi; i++)
			{
				string satir = sertifikaList[i];
				// Copy is 1-based. Character 1 is the type, character 2 is skipped, and Copy(s, 3,
				// len-2) takes the rest. For example, "N kok.crt" gives tur "N" and dosyaAdi
				// "kok.crt".
				string tur = Borland.Delphi.Units.System.Copy(satir, 1, 1);
				string dosyaAdi = Borland.Delphi.Units.System.Copy(satir, 3, (satir?.Length ?? 0) - 2);
				// "N" entries are loaded as plain certificate files and "B" entries as Base64
				// files. Any other type letter is ignored.
				if (string.CompareOrdinal(tur, "N") == 0)
					kartImza.kokSertifikaDosyadanYukle(crtKlasoru + dosyaAdi);

				if (string.CompareOrdinal(tur, "B") == 0)
					kartImza.kokSertifikaBase64DosyadanYukle(crtKlasoru + dosyaAdi);
			}

			// Slots whose session does not open are skipped silently.
			for (int slot = 0; slot < slotSayisi; slot++)
			{
				sonuc = kartImza.akilliKartOturumAc((short)slot);
				if (sonuc == kartImza.ISLEM_TAMAM)
				{
					short sertifikaSayisi = kartImza.sertifikaSayisiAl((short)slot);
					for (int sertifika = 0; sertifika < sertifikaSayisi; sertifika++)
					{
						// Row layout: Caption is the owner name, then SubItems 0 to 3 are the root
						// name, the expiry time, the slot index and the certificate index. The
						// button handlers depend on positions 2 and 3.
						TListItem item = ListView1.Items.Add();
						item.Caption = kartImza.sertifikaSahibiIsimAl((short)slot, (short)sertifika);
						item.SubItems.Append(kartImza.sertifikaKokIsimAl((short)slot, (short)sertifika));
						item.SubItems.Append(kartImza.sertifikaGecerlilikBitisZamaniAl((short)slot, (short)sertifika));
						item.SubItems.Append(slot.ToString());
						item.SubItems.Append(sertifika.ToString());
						item.Selected = true;
					}

					// Each session is closed after its certificates are read, before the next slot
					// is opened.
					kartImza.akilliKartOturumKapat((short)slot);
				}
			}

			// Card operations are ended and memory is cleared before the object itself is freed.
			kartImza.akilliKartIslemleriniSonlandir();
			kartImza.bellekTemizle();
			TObjectHelper.Free(kartImza);
		}
	}
}
