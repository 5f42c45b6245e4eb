/*
 * Shows the validity and details of one certificate on a smart card. FormCreate loads the card
 * library named in the settings and loads root certificates from the crt folder. It then opens a
 * session on slot DM1.SlotId, checks certificate DM1.CertNo and fills ListView1 with one row per
 * detail, then closes the session and releases the signing object. Both indexes must be set in DM1
 * before the form is created, and the certificates list form does this. Picking a row copies its
 * value into Memo1 so long texts can be read in full.
 */
using System;
using Borland.Delphi;
using Borland.Delphi.Units;
using Borland.Vcl;
using Borland.Vcl.Units;
using formAyarlar;
using formSertifikalar;
using formSertifikaBilgileri;
using ActiveX_IMZA_APILib;
using static DataModule1.Units.DataModule1;
using UntSignaXSettings;

namespace formSertifikaBilgileri
{
	[TUnitName("formSertifikaBilgileri")]
	public class TfrmSertifikaBilgileri : TForm
	{
		public TPageControl PageControl1;

		public TTabSheet TabSheet1;

		public TImage Image1;

		public TLabel Label1;

		public TMemo Memo1;

		public TBitBtn BitBtn1;

		public TListView ListView1;

		public TImageList ImageList1;

		public TfrmSertifikaBilgileri(System.ComponentModel.Component AOwner) : base(AOwner)
		{
		}

		public void ListView1Change(object Sender, TListItem Item, TItemChange Change)
		{
			// Change also fires when the selection goes away, so a null Selected is skipped; each
			// row has one subitem, the value at index 0.
			if (ListView1.Selected != null)
			{
				Memo1.Lines.Clear();
				Memo1.Lines.Append(ListView1.Selected.SubItems.get_Strings(0));
			}
		}

		public void BitBtn1Click(object Sender)
		{
			Close();
		}

		public void FormCreate(object Sender)
		{
			KartImzaP11Class kimza;
			TListItem lsItem;
			int dk;
			string sDosyaYolu;
			string sSertifikaTipi;
			string sSertifikaAdi;
			short sLSonuc;
			bool bsSonuc;
			sDosyaYolu = SysUtils.ExtractFilePath(Forms.Application.ExeName) + "crt\\";
			kimza = new KartImzaP11Class();
			kimza.imzaNesnesiOlustur();
			UntSignaXSettings.TSignaXSettings uSignaXSettings;
			uSignaXSettings = new UntSignaXSettings.TSignaXSettings(SysUtils.ExtractFilePath(Forms.Application.ExeName) + "SignaxSet.ini");
			uSignaXSettings.Oku();
			sLSonuc = kimza.akilliKartFirmaKutuphanesiYukle(uSignaXSettings.AkilliKartDLL);
			uSignaXSettings.Free();
			// If the library fails to load, the object is freed and nothing else happens: the list
			// stays empty and the label keeps its design-time text.
			if (sLSonuc != kimza.ISLEM_TAMAM)
			{
				TObjectHelper.Free(kimza);
			}
			else
			{
				// The slot count is not kept here; the slot comes from DM1.SlotId.
				kimza.slotSayisiAl();
				dk = 0;
				while (dk < DM1.SertifikaList.Count)
				{
					// Each list entry is a type letter, one separator character, then a file name
					// inside crt. For "N:kok.crt" (length 9), Copy from position 3 with count
					// 9-2=7 yields "kok.crt". N goes to kokSertifikaDosyadanYukle and B to the
					// Base64 variant; any other letter loads nothing.
					sSertifikaTipi = Borland.Delphi.Units.System.Copy(DM1.SertifikaList.get_Strings(dk), 1, 1);
					sSertifikaAdi = Borland.Delphi.Units.System.Copy(DM1.SertifikaList.get_Strings(dk), 3, (DM1.SertifikaList.get_Strings(dk)?.Length ?? 0) - 2);
					if (string.CompareOrdinal(sSertifikaTipi, "N") == 0)
					{
						kimza.kokSertifikaDosyadanYukle(sDosyaYolu + sSertifikaAdi);
					}
					if (string.CompareOrdinal(sSertifikaTipi, "B") == 0)
					{
						kimza.kokSertifikaBase64DosyadanYukle(sDosyaYolu + sSertifikaAdi);
					}
					dk++;
				}
				// If the session does not open, no rows are added, but the card operations are
				// still ended below.
				sLSonuc = kimza.akilliKartOturumAc((short)DM1.SlotId);
				if (sLSonuc == kimza.ISLEM_TAMAM)
				{
					uSignaXSettings = new UntSignaXSettings.TSignaXSettings(SysUtils.ExtractFilePath(Forms.Application.ExeName) + "SignaxSet.ini");
					uSignaXSettings.Oku();
					// Starts true so that with OCSP off only the card's own validation decides the
					// result.
					bsSonuc = true;
					if (uSignaXSettings.OCSPAktif)
					{
						bsSonuc = kimza.akilliKarttakiSertifikaOCSPSorgusuYap((short)DM1.SlotId, (short)DM1.CertNo) == kimza.OCSP_SERTIFIKA_GECERLI;
					}
					uSignaXSettings.Free();
					// Valid only when the card check returns SERTIFIKA_GECERLI and, if OCSP is
					// enabled, the OCSP query returned OCSP_SERTIFIKA_GECERLI.
					if (kimza.karttakiSertifikayiDogrula((short)DM1.SlotId, (short)DM1.CertNo) == kimza.SERTIFIKA_GECERLI && bsSonuc != false)
					{
						Image1.Visible = true;
						Label1.Caption = "İmza geçerli";
					}
					else
					{
						Image1.Visible = false;
						// Since the form is created fresh each time, the colour never needs
						// resetting.
						Label1.Font.Color = TColor.clRed;
						Label1.Caption = "İmza geçersiz!";
					}
					// Every row follows the same steps: a new item, an icon index into ImageList1,
					// a caption naming the field, and exactly one subitem holding the value that
					// ListView1Change shows.
					lsItem = ListView1.Items.Add();
					lsItem.ImageIndex = 0;
					lsItem.Caption = "Slot Adı";
					lsItem.SubItems.Append(kimza.slotIsmiAl((short)DM1.SlotId));
					lsItem = ListView1.Items.Add();
					lsItem.ImageIndex = 0;
					lsItem.Caption = "Sertifika Seri No";
					lsItem.SubItems.Append(kimza.sertifikaninSeriNumarasiniAl((short)DM1.SlotId, (short)DM1.CertNo));
					lsItem = ListView1.Items.Add();
					lsItem.ImageIndex = 0;
					lsItem.Caption = "Sertifika Niteliği";
					if (kimza.sertifikaNitelikliIbaresiKontrol((short)DM1.SlotId, (short)DM1.CertNo) == 1)
					{
						lsItem.SubItems.Append("Sertifika Nitelikli");
					}
					else
					{
						lsItem.SubItems.Append("Sertifika Nitelikli Değil");
					}
					lsItem = ListView1.Items.Add();
					lsItem.ImageIndex = 0;
					lsItem.Caption = "Sertifika Sahibi";
					lsItem.SubItems.Append(kimza.sertifikaSahibiIsimAl((short)DM1.SlotId, (short)DM1.CertNo));
					lsItem = ListView1.Items.Add();
					lsItem.ImageIndex = 0;
					lsItem.Caption = "Sertifika Sahibi Tanımlayıcı No";
					lsItem.SubItems.Append(kimza.sertifikaSahibiTanimlayiciNumarasiAl((short)DM1.SlotId, (short)DM1.CertNo));
					lsItem = ListView1.Items.Add();
					lsItem.ImageIndex = 0;
					lsItem.Caption = "Sertifika Sahibi Bilgiler";
					// Several owner fields are joined into one value with labelled separators.
					lsItem.SubItems.Append("Kurum: " + kimza.sertifikaSahibiKurumAl((short)DM1.SlotId, (short)DM1.CertNo) + " - Kurumsal Birim: " + kimza.sertifikaSahibiKurumsalBirimAl((short)DM1.SlotId, (short)DM1.CertNo) + " - Şehir: " + kimza.sertifikaSahibiSehirAl((short)DM1.SlotId, (short)DM1.CertNo) + " - Ülke: " + kimza.sertifikaSahibiUlkeKoduAl((short)DM1.SlotId, (short)DM1.CertNo) + " - e-posta: " + kimza.sertifikaSahibiEPostaAdresiAl((short)DM1.SlotId, (short)DM1.CertNo));
					lsItem = ListView1.Items.Add();
					lsItem.ImageIndex = 0;
					lsItem.Caption = "İmzalayan";
					lsItem.SubItems.Append(kimza.sertifikaKokIsimAl((short)DM1.SlotId, (short)DM1.CertNo) + " - Kurum/Şirket: " + kimza.sertifikaKokKurumAl((short)DM1.SlotId, (short)DM1.CertNo) + " - Birim: " + kimza.sertifikaKokKurumsalBirimAl((short)DM1.SlotId, (short)DM1.CertNo) + " - Ülke: " + kimza.sertifikaKokUlkeKoduAl((short)DM1.SlotId, (short)DM1.CertNo));
					lsItem = ListView1.Items.Add();
					lsItem.ImageIndex = 0;
					lsItem.Caption = "Geçerlilik Başlangıç Tarihi";
					lsItem.SubItems.Append(kimza.sertifikaGecerlilikBaslangicZamaniAl((short)DM1.SlotId, (short)DM1.CertNo));
					lsItem = ListView1.Items.Add();
					lsItem.ImageIndex = 0;
					lsItem.Caption = "Geçerlilik Bitiş Tarihi";
					lsItem.SubItems.Append(kimza.sertifikaGecerlilikBitisZamaniAl((short)DM1.SlotId, (short)DM1.CertNo));
					lsItem = ListView1.Items.Add();
					// This row alone uses icon 1.
					lsItem.ImageIndex = 1;
					lsItem.Caption = "Anahtar Kullanımı";
					// The key-usage text is decoded as UTF-8 before display.
					lsItem.SubItems.Append(Borland.Delphi.Units.System.UTF8Decode(kimza.sertifikaKullanimAmaciAl((short)DM1.SlotId, (short)DM1.CertNo)));
					lsItem = ListView1.Items.Add();
					lsItem.ImageIndex = 0;
					lsItem.Caption = "İlke Numarası";
					lsItem.SubItems.Append(kimza.sertifikaIlkeNumarasiAl((short)DM1.SlotId, (short)DM1.CertNo));
					lsItem = ListView1.Items.Add();
					lsItem.ImageIndex = 0;
					lsItem.Caption = "Anahtar Uzunluğu";
					// Key length comes back as a number and is turned into text for the subitem.
					lsItem.SubItems.Append(Convert.ToString(kimza.sertifikaAnahtarUzunluguAl((short)DM1.SlotId, (short)DM1.CertNo)));
					kimza.akilliKartOturumKapat((short)DM1.SlotId);
				}
				// Runs whether or not the session opened, and then the signing object is freed.
				kimza.akilliKartIslemleriniSonlandir();
				TObjectHelper.Free(kimza);
			}
		}
	}
}
