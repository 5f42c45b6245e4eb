/*
 * Shared state for the forms. The main form and its dialogs pass choices and results to each other
 * through the public fields of this data module. When it is created, it loads the root-certificate
 * list from crt\CrtList.txt next to the executable into SertifikaList, and DataModuleDestroy frees
 * that list.
 */
using Borland.Delphi;
using Borland.Vcl;
using Borland.Vcl.Units;
using System;
using System.ComponentModel;
namespace DataModule1
{
	[TUnitName("DataModule1")]
	public class TDM1 : Borland.Vcl.TDataModule
	{
		#region User code
		
		public string GoruntulenecekDosyaAdi;
		public string PinKodu;
		public TStringList SertifikaList;
		public int SlotId;
		public int CertNo;
		public bool SertifikaSecildi;
		public string DogrulananDosya;
		public string YazilacakDosya;
		public string imzalayan;
		public string imzaZamani;
		public string imzaKokIsim;
		public string imzaEPosta;
		public string imzaAmac;
		public int imzaOCSPSonucu;
		public string imzaSeriNo;
		public int DogrulamaSonuc;
		public string UyarlamaStr;
		public string DerlemeStr;
		
		public TDM1(System.ComponentModel.Component AOwner) : base(AOwner)
		{
		}
		
		public void DataModuleDestroy(System.Object Sender)
		{
			// SertifikaList is created in DataModuleCreate, so it exists here as long as creation
			// got that far.
			SertifikaList.Free();
		}

		
		public void DataModuleCreate(System.Object Sender)
		{
			string CertListDosyaAd;
			TStringList SrtList;
			int sf;
			int bitis;
			UyarlamaStr = "1.00";
			DerlemeStr = "4";
			CertListDosyaAd = SysUtils.ExtractFilePath(Borland.Vcl.Units.Forms.Application.ExeName) + "crt\\CrtList.txt";
			SertifikaList = new TStringList();
			SrtList = new TStringList();
			SrtList.LoadFromFile(CertListDosyaAd);
			
			// bitis is raised to Count so the do-while stops after the last index, and an empty
			// file skips the loop entirely. A line is kept only if it does not start with // and
			// is not blank after trimming; for example, a line holding "// note" or only spaces is
			// dropped.
			bitis = SrtList.Count - 1;
			sf = 0;
			if (bitis >= sf)
			{
				bitis++;
				do
				{
					if ((System.String.CompareOrdinal(Borland.Delphi.Units.System.Copy(SrtList.get_Strings(sf), 1, 2), "//") != 0) && (System.String.CompareOrdinal(SysUtils.Trim(SrtList.get_Strings(sf)), "") != 0))
					{
						SertifikaList.Append(SrtList.get_Strings(sf));
					}
					sf++;
				} while (!(sf == bitis));
			}
			SrtList.Free();
		}

		#endregion
		
	}
}
