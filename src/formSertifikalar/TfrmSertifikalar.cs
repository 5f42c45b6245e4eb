/*
 * Lists every certificate found on every smart-card slot and opens the details form for the chosen
 * one. FormCreate loads the card library from the settings and the root certificates from crt. It
 * then walks slots 0 to count-1, and for each slot whose session opens it adds one row per
 * certificate. Each row has the owner as caption, then issuer, expiry, slot index and certificate
 * index as subitems. The details button turns those last two subitems back into numbers in DM1
 * before creating TfrmSertifikaBilgileri, which reads them.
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
using static formSertifikaBilgileri.Units.formSertifikaBilgileri;
using UntSignaXSettings;

namespace formSertifikalar
{
	[TUnitName("formSertifikalar")]
	public class TfrmSertifikalar : TForm
	{
		public TPageControl PageControl1;

		public TTabSheet TabSheet1;

		public TLabel Label1;

		public TBitBtn BitBtn1;

		public TListView ListView1;

		public TBitBtn BitBtn3;

		public TfrmSertifikalar(System.ComponentModel.Component AOwner) : base(AOwner)
		{
		}

		public void FormShow(object Sender)
		{
			ListView1.SetFocus();
		}

		public void BitBtn3Click(object Sender)
		{
			if (ListView1.Selected != null)
			{
				// Subitems 2 and 3 hold J and dk written as text in FormCreate, so a row added for
				// slot 1, certificate 0 gives SlotId 1 and CertNo 0.
				DM1.SlotId = Convert.ToInt32(ListView1.Selected.SubItems.get_Strings(2));
				DM1.CertNo = Convert.ToInt32(ListView1.Selected.SubItems.get_Strings(3));
				frmSertifikaBilgileri = new TfrmSertifikaBilgileri(this);
				try
				{
					frmSertifikaBilgileri.ShowModal();
				}
				finally
				{
					// Runs even if ShowModal throws, so the details form is freed and focus
					// returns to the list.
					frmSertifikaBilgileri.Free();
					ListView1.SetFocus();
				}
			}
		}

		public void FormCreate(object Sender)
		{
			TListItem lsItem;
			KartImzaP11Class kimza;
			int dk;
			short sLSonuc;
			string sDosyaYolu;
			string sSertifikaTipi;
			string sSertifikaAdi;
			short ssSlotSayisi;
			int I;
			int J;
			short ssSertifikaSayisi;
			sDosyaYolu = SysUtils.ExtractFilePath(Forms.Application.ExeName) + "crt\\";
			kimza = new KartImzaP11Class();
			kimza.imzaNesnesiOlustur();
			UntSignaXSettings.TSignaXSettings uSignaXSettings;
			uSignaXSettings = new UntSignaXSettings.TSignaXSettings(SysUtils.ExtractFilePath(Forms.Application.ExeName) + "SignaxSet.ini");
			uSignaXSettings.Oku();
			sLSonuc = kimza.akilliKartFirmaKutuphanesiYukle(uSignaXSettings.AkilliKartDLL);
			uSignaXSettings.Free();
			if (sLSonuc != kimza.ISLEM_TAMAM)
			{
				TObjectHelper.Free(kimza);
			}
			else
			{
				ssSlotSayisi = kimza.slotSayisiAl();
				I = 0;
				while (I < DM1.SertifikaList.Count)
				{
					sSertifikaTipi = Borland.Delphi.Units.System.Copy(DM1.SertifikaList.get_Strings(I), 1, 1);
					sSertifikaAdi = Borland.Delphi.Units.System.Copy(DM1.SertifikaList.get_Strings(I), 3, (DM1.SertifikaList.get_Strings(I)?.Length ?? 0) - 2);
					if (string.CompareOrdinal(sSertifikaTipi, "N") == 0)
					{
						kimza.kokSertifikaDosyadanYukle(sDosyaYolu + sSertifikaAdi);
					}
					if (string.CompareOrdinal(sSertifikaTipi, "B") == 0)
					{
						kimza.kokSertifikaBase64DosyadanYukle(sDosyaYolu + sSertifikaAdi);
					}
					I++;
				}
				J = 0;
				while (J < ssSlotSayisi)
				{
					// A slot whose session fails to open is skipped and adds no rows.
					sLSonuc = kimza.akilliKartOturumAc((short)J);
					if (sLSonuc == kimza.ISLEM_TAMAM)
					{
						ssSertifikaSayisi = kimza.sertifikaSayisiAl((short)J);
						dk = 0;
						while (dk < ssSertifikaSayisi)
						{
							lsItem = ListView1.Items.Add();
							lsItem.Caption = kimza.sertifikaSahibiIsimAl((short)J, (short)dk);
							lsItem.SubItems.Append(kimza.sertifikaKokIsimAl((short)J, (short)dk));
							lsItem.SubItems.Append(kimza.sertifikaGecerlilikBitisZamaniAl((short)J, (short)dk));
							lsItem.SubItems.Append(J.ToString());
							lsItem.SubItems.Append(dk.ToString());
							// Each new row is marked selected, so with single selection the last
							// certificate added ends up selected for the details button.
							lsItem.Selected = true;
							dk++;
						}
						kimza.akilliKartOturumKapat((short)J);
					}
					J++;
				}
				kimza.akilliKartIslemleriniSonlandir();
				TObjectHelper.Free(kimza);
			}
		}

		public void BitBtn1Click(object Sender)
		{
			Close();
		}
	}
}
