/*
 * Main window of a tool that signs files and verifies signatures through a smart-card signing COM
 * library. Command-line arguments give the input file, the output file and a mode (DOGRULA, IMZALA
 * or OTOMATIKIMZALA). RadioGroup1 switches the form between verify (index 0) and sign (index 1).
 * Signing goes through the certificate-choice dialog and the PIN dialog, which pass their results
 * back in fields of the shared DM1 data module, and then calls Imzala; verifying calls Dogrula.
 * Both load root certificates through KokSertifikalariYukle and log each step to MesajKonsol.
 */
using Borland.Delphi;
using Borland.Vcl;
using Borland.Vcl.Units;
using System;
using System.ComponentModel;
using Sys = Borland.Delphi.Units.System;
namespace formMain
{
	[TUnitName("formMain")]
	public class TfrmMain : Borland.Vcl.TForm
	{

		#region User code
		
		public Borland.Vcl.TPanel Panel1;
		public Borland.Vcl.TRichEdit MesajKonsol;
		public Borland.Vcl.TLabel Label1;
		public Borland.Vcl.TEdit Edit1;
		public Borland.Vcl.TBitBtn BitBtn2;
		public Borland.Vcl.TRadioGroup RadioGroup1;
		public Borland.Vcl.TLabel Label2;
		public Borland.Vcl.TEdit Edit2;
		public Borland.Vcl.TLabel Label3;
		public Borland.Vcl.TBitBtn BitBtn3;
		public Borland.Vcl.TBitBtn BitBtn4;
		public Borland.Vcl.TBitBtn BitBtn5;
		public Borland.Vcl.TImage Image1;
		public Borland.Vcl.TBitBtn BitBtn6;
		public Borland.Vcl.TBitBtn BitBtn7;
		public Borland.Vcl.TOpenDialog OpenDialog1;
		public Borland.Vcl.TSaveDialog SaveDialog1;
		public Borland.Vcl.TImageList ImageList1;
		public Borland.Vcl.TToolBar ToolBar1;
		public Borland.Vcl.TToolButton ToolButton4;
		public Borland.Vcl.TToolButton ToolButton1;
		public Borland.Vcl.TToolButton ToolButton3;
		public Borland.Vcl.TToolButton ToolButton2;
		public Borland.Vcl.TToolButton ToolButton5;
		public Borland.Vcl.TToolButton ToolButton6;
		public Borland.Vcl.TStatusBar StatusBar1;
		public Borland.Vcl.TPanel Panel2;
		public Borland.Vcl.TToolButton ToolButton7;
		
		public TfrmMain(System.ComponentModel.Component AOwner) : base(AOwner)
		{
		}
		
		public void FormShow(System.Object Sender)
		{
			// In OTOMATIKIMZALA mode FormCreate has made BitBtn3 the default button, so focusing
			// it here lets Enter start signing at once. ParamStr returns an empty string when
			// fewer than three arguments were given, so the test is then false.
			if (System.String.CompareOrdinal(SysUtils.UpperCase(Sys.ParamStr(3)), "OTOMATIKIMZALA") == 0)
			{
				BitBtn3.SetFocus();
			}
		}

		
		public void ToolButton6Click(System.Object Sender)
		{
			// Same modal pattern as the other dialog buttons: the global form variable is created
			// with this form as owner, shown modally, and freed in finally even if ShowModal
			// raises.
			formProgramHakkinda.Units.formProgramHakkinda.frmProgramHakkinda = new formProgramHakkinda.TfrmProgramHakkinda(this);
			try
			{
				formProgramHakkinda.Units.formProgramHakkinda.frmProgramHakkinda.ShowModal();
			}
			finally
			{
				formProgramHakkinda.Units.formProgramHakkinda.frmProgramHakkinda.Free();
			}
		}

		
		public void MesajKonsolChange(System.Object Sender)
		{
			// Puts the caret after the last character whenever the text changes, so lines appended
			// by Imzala and Dogrula end at the caret; a null Text counts as length 0.
			MesajKonsol.SelStart = MesajKonsol.Text?.Length ?? 0;
		}

		
		public void ToolButton2Click(System.Object Sender)
		{
			formAyarlar.Units.formAyarlar.frmAyarlar = new formAyarlar.TfrmAyarlar(this);
			try
			{
				formAyarlar.Units.formAyarlar.frmAyarlar.ShowModal();
			}
			finally
			{
				formAyarlar.Units.formAyarlar.frmAyarlar.Free();
			}
		}

		
		public void ToolButton1Click(System.Object Sender)
		{
			formSertifikalar.Units.formSertifikalar.frmSertifikalar = new formSertifikalar.TfrmSertifikalar(this);
			try
			{
				formSertifikalar.Units.formSertifikalar.frmSertifikalar.ShowModal();
			}
			finally
			{
				formSertifikalar.Units.formSertifikalar.frmSertifikalar.Free();
			}
		}

		
		public void Edit1Change(System.Object Sender)
		{
			// Keeps the suggested output name in Edit2 in step with every change to the input
			// name.
			CiktiDosyaSet();
		}

		
		public void BitBtn3Click(System.Object Sender)
		{
			// The checks run in order and stop at the first failure, moving focus to the field to
			// correct: empty input name, input file not on disk, then empty output name.
			if (System.String.CompareOrdinal(Edit1.Text, "") == 0)
			{
				Dialogs.ShowMessage("HATA: İmzalanacak dosya seçimi yapılmamış...");
				Edit1.SetFocus();
			}
			else if (!SysUtils.FileExists(Edit1.Text))
			{
				Dialogs.ShowMessage("HATA: İmzalanacak dosya bulunamadı.Lütfen dosya seçimi yapınız");
				Edit1.SetFocus();
			}
			else if (System.String.CompareOrdinal(Edit2.Text, "") == 0)
			{
				Dialogs.ShowMessage("HATA: İmzalanamış yazılacak dosya adı belirtilmemiş...");
				Edit2.SetFocus();
			}
			else
			{
				MesajKonsol.Lines.Clear();
				// Cleared before the certificate dialog so that only that dialog can set it; if it
				// comes back false, nothing further happens. The SlotId and CertNo later passed to
				// Imzala are whatever DM1 holds after these dialogs.
				DataModule1.Units.DataModule1.DM1.SertifikaSecildi = false;
				DataModule1.Units.DataModule1.DM1.GoruntulenecekDosyaAdi = Edit1.Text;
				formImzaAt.Units.formImzaAt.frmImzaAt = new formImzaAt.TfrmImzaAt(this);
				try
				{
					formImzaAt.Units.formImzaAt.frmImzaAt.ShowModal();
				}
				finally
				{
					formImzaAt.Units.formImzaAt.frmImzaAt.Free();
				}
				if (DataModule1.Units.DataModule1.DM1.SertifikaSecildi)
				{
					// Sertifika secimi icin Pin girisi islemini gerceklestirecek FORM
					DataModule1.Units.DataModule1.DM1.PinKodu = "";
					formPinGir.Units.formPinGir.frmPinGir = new formPinGir.TfrmPinGir(this);
					try
					{
						formPinGir.Units.formPinGir.frmPinGir.ShowModal();
					}
					finally
					{
						formPinGir.Units.formPinGir.frmPinGir.Free();
					}
					// PinKodu was emptied before the PIN dialog, so an empty value here means no
					// PIN was given, and signing is skipped without a message.
					if (System.String.CompareOrdinal(DataModule1.Units.DataModule1.DM1.PinKodu, "") != 0)
					{
						// Yazilacak dosya islemi
						if (Imzala(DataModule1.Units.DataModule1.DM1.SlotId, DataModule1.Units.DataModule1.DM1.CertNo, DataModule1.Units.DataModule1.DM1.PinKodu))
						{
							MesajKonsol.Lines.Append("Dosya imzalandı: " + Edit2.Text);
							// In OTOMATIKIMZALA mode a successful signature closes the main form;
							// a failed one leaves it open with the warning in the console.
							if (System.String.CompareOrdinal(SysUtils.UpperCase(Sys.ParamStr(3)), "OTOMATIKIMZALA") == 0)
							{
								this.Close();
							}
						}
						else
						{
							MesajKonsol.Lines.Append("UYARI: DOSYA İMZALANAMADI!");
						}
					}
				}
			}
		}

		
		public void BitBtn7Click(System.Object Sender)
		{
			// The dialog opens on the current output name; cancelling it or choosing an empty name
			// leaves Edit2 unchanged.
			SaveDialog1.FileName = Edit2.Text;
			if (SaveDialog1.Execute() && System.String.CompareOrdinal(SaveDialog1.FileName, "") != 0)
			{
				Edit2.Text = SaveDialog1.FileName;
			}
		}

		
		public void BitBtn2Click(System.Object Sender)
		{
			// Filtre secme islemiyle alakali islemler
			switch (RadioGroup1.ItemIndex)
			{
				case 0 : 
					// Index 0 (verify) lists .dim files first and index 1 (sign) lists all files
					// first; any other index keeps the dialog's current filter.
					OpenDialog1.Filter = "*.dim|*.dim|*.*|*.*";
					break;
				case 1 : 
					OpenDialog1.Filter = "*.*|*.*|text dosyalar (*.txt)|*.txt|xml dosyalar (*.xml)|*.xml";
					break;
			}
			// Buraya dosyanin adini atamak daha iyi
			OpenDialog1.FileName = Edit1.Text;
			if (OpenDialog1.Execute() && System.String.CompareOrdinal(OpenDialog1.FileName, "") != 0)
			{
				Edit1.Text = OpenDialog1.FileName;
				// After a file is picked, the output name is derived again and focus moves to the
				// action button of the current mode: BitBtn4 to verify, BitBtn3 to sign.
				CiktiDosyaSet();
				switch (RadioGroup1.ItemIndex)
				{
					case 0 : 
						BitBtn4.SetFocus();
						break;
					case 1 : 
						BitBtn3.SetFocus();
						break;
				}
			}
		}

		
		public void BitBtn5Click(System.Object Sender)
		{
			// Only .xml and .txt inputs open the viewer, compared without regard to case through
			// UpperCase, so Report.XML matches; any other extension does nothing. The viewer gets
			// the file name through DM1.GoruntulenecekDosyaAdi.
			if (System.String.CompareOrdinal(SysUtils.UpperCase(SysUtils.ExtractFileExt(Edit1.Text)), ".XML") == 0 || System.String.CompareOrdinal(SysUtils.UpperCase(SysUtils.ExtractFileExt(Edit1.Text)), ".TXT") == 0)
			{
				// XML GOrtuntuleme islemleri
				DataModule1.Units.DataModule1.DM1.GoruntulenecekDosyaAdi = Edit1.Text;
				formXMLGoruntuleme.Units.formXMLGoruntuleme.frmXMLGoruntuleme = new formXMLGoruntuleme.TfrmXMLGoruntuleme(this);
				try
				{
					formXMLGoruntuleme.Units.formXMLGoruntuleme.frmXMLGoruntuleme.ShowModal();
				}
				finally
				{
					formXMLGoruntuleme.Units.formXMLGoruntuleme.frmXMLGoruntuleme.Free();
				}
			}
		}

		
		public void RadioGroup1Click(System.Object Sender)
		{
			switch (RadioGroup1.ItemIndex)
			{
				// Verify mode enables only BitBtn4 and empties Edit2. Sign mode enables BitBtn3
				// and BitBtn5 and fills Edit2 through CiktiDosyaSet. Any other index changes
				// nothing.
				case 0 : 
					// Dosyayi doğrula
					BitBtn3.Enabled = false;
					BitBtn4.Enabled = true;
					BitBtn5.Enabled = false;
					Edit2.Text = "";
					break;
				case 1 : 
					// Dosyayi Imzala
					BitBtn3.Enabled = true;
					BitBtn4.Enabled = false;
					BitBtn5.Enabled = true;
					CiktiDosyaSet();
					break;
			}
		}

		
		public void FormCreate(System.Object Sender)
		{
			// Program calisirken parametreler uzerinden bazi islemleri halletmek icin
			if (Sys.ParamCount() > 2)
			{
				// ParamStr(3) picks the start mode. The three checks are independent, and a value
				// that matches none of them leaves RadioGroup1 as it was.
				if (System.String.CompareOrdinal(SysUtils.UpperCase(Sys.ParamStr(3)), "DOGRULA") == 0)
				{
					RadioGroup1.ItemIndex = 0;
					BitBtn4.Default = true;
				}
				if (System.String.CompareOrdinal(SysUtils.UpperCase(Sys.ParamStr(3)), "IMZALA") == 0)
				{
					RadioGroup1.ItemIndex = 1;
				}
				if (System.String.CompareOrdinal(SysUtils.UpperCase(Sys.ParamStr(3)), "OTOMATIKIMZALA") == 0)
				{
					// Burdaki islemle, kullanici forum acildiginda  dosya adı secmek istedigi
					// zaman degismemesini saglamak icin
					Edit1.ReadOnly = true;
					Edit1.TabStop = false;
					// Besides locking the input name, this mode fixes the form on signing: the
					// mode choice, the browse button, the verify button and the output browse
					// button are all disabled, and BitBtn3 becomes the default button.
					RadioGroup1.ItemIndex = 1;
					RadioGroup1.Enabled = false;
					BitBtn4.Enabled = false;
					BitBtn2.Enabled = false;
					BitBtn3.Default = true;
					BitBtn7.Enabled = false;
					Edit2.Font.Color = Borland.Vcl.TColor.clGray;
				}
			}
			
			if (Sys.ParamCount() > 0)
			{
				// Edit1 kismina dosyanin adini Parametre1 icin
				// parametre olarak atamak
				Edit1.Text = Sys.ParamStr(1);
			}
			
			// The order matters. The output name is derived only after ParamStr(1) is in Edit1.
			// RadioGroup1Click then applies the mode, emptying Edit2 in verify mode or deriving it
			// again in sign mode. ParamStr(2) is written last, so an output name given on the
			// command line wins over both.
			CiktiDosyaSet();
			RadioGroup1Click(Sender);
			
			if (Sys.ParamCount() > 1)
			{
				// Edit2 kismina dosyanin adini Parametre2
				// parametre olarak atamak
				Edit2.Text = Sys.ParamStr(2);
			}
			// Statusbarda uyarlama ve derleme numarasi belirtilmesi
			StatusBar1.Panels.get_Items(0).Text = "Uyarlama: " + DataModule1.Units.DataModule1.DM1.UyarlamaStr + " Derleme: " + DataModule1.Units.DataModule1.DM1.DerlemeStr;
		}

		
		public void BitBtn6Click(System.Object Sender)
		{
			this.Close();
		}

		
		/// <summary>
		/// Checks the signed file, that it exists, and the output name before verifying.
		/// </summary>
		public void BitBtn4Click(System.Object Sender)
		{
			if (System.String.CompareOrdinal(Edit1.Text, "") == 0)
			{
				Dialogs.ShowMessage("HATA: Doğrulanacak dosya seçimi yapılmamış...");
				Edit1.SetFocus();
			}
			else if (!SysUtils.FileExists(Edit1.Text))
			{
				Dialogs.ShowMessage("HATA: Doğrulanacak dosya bulunamadı.Lütfen dosya seçimi yapınız");
				Edit1.SetFocus();
			}
			else if (System.String.CompareOrdinal(Edit2.Text, "") == 0)
			{
				Dialogs.ShowMessage("HATA: Belgenin yazılacağı dosya adı belirtilmemiş...");
				Edit2.SetFocus();
			}
			else
			{
				Dogrula();
			}
		}

		#endregion
		
		#region User code
		
		/// <summary>
		/// Signs the file in Edit1 with certificate CertNo in slot SlotId, writes the signature to
		/// Edit2.Text and logs each step. Returns true only when the card reported a signature size
		/// above 0 and the write to Edit2 succeeded; the later self-check and logout results do not
		/// change it. SlotId and CertNo go through Convert.ToInt16, which throws OverflowException
		/// outside -32768..32767.
		/// </summary>
		public bool Imzala(int SlotId, int CertNo, string Password)
		{
			ActiveX_IMZA_APILib.KartImzaP11Class Kart;
			short NoError;  //Yapilan fonksiyonun sonucu
			int imzaBoyut;
			object imzaVerisi;
			string kokIsim;
			string ilkeNo;
			string imzaZaman;
			string imzadaSertifikaBaslik;
			UntSignaXSettings.TSignaXSettings Ay;  //Ayar dosyasini okumak icin
			bool imzalandiMi = false;
			
			MesajKonsol.Lines.Clear();
			MesajKonsol.Lines.Append("Belge imzalanıyor");
			MesajKonsol.Lines.Append("Belge adı: " + Edit1.Text);
			Kart = new ActiveX_IMZA_APILib.KartImzaP11Class();
			Kart.imzaNesnesiOlustur();
			// Settings come from SignaxSet.ini next to the executable. Oku is called before
			// AkilliKartDLL and OCSPAktif are used below.
			Ay = new UntSignaXSettings.TSignaXSettings(SysUtils.ExtractFilePath(Borland.Vcl.Units.Forms.Application.ExeName) + "SignaxSet.ini");
			Ay.Oku();
			NoError = Kart.akilliKartFirmaKutuphanesiYukle(Ay.AkilliKartDLL);
			// If the card vendor library fails to load, the method returns false at once after
			// freeing the settings and the card object; the console shows only the opening lines.
			if (NoError != Kart.ISLEM_TAMAM)
			{
				Ay.Free();
				TObjectHelper.Free(Kart);
				return false;
			}
			Kart.slotSayisiAl();
			// Root certificates are loaded into Kart before the slot session is opened.
			KokSertifikalariYukle(Kart);
			// Sertifika icin slot id'ye gore akilli kart sinifi
			MesajKonsol.Lines.Append("Slot ismi: " + Kart.slotIsmiAl(Convert.ToInt16(SlotId)));
			NoError = Kart.akilliKartOturumAc(Convert.ToInt16(SlotId));
			if (NoError == Kart.ISLEM_TAMAM)
			{
				//--------------Sertifika icin Bilgi Alma Islemleri icin Baslangic------------------
				//-- SERTIFIKA BILGI ALMA ************************************
				//-- Sertifika Kok Isim almak icin
				kokIsim = Kart.sertifikaKokIsimAl(Convert.ToInt16(SlotId), Convert.ToInt16(CertNo));
				// The certificate detail lookups that follow only log. An empty name or policy
				// number logs the library's error detail number, and the method carries on.
				if (System.String.CompareOrdinal(kokIsim, "") != 0)
				{
					MesajKonsol.Lines.Append("Sertifika Kök İsim: " + kokIsim);
				}
				else
				{
					MesajKonsol.Lines.Append("Sertifika Kök İsim Alınamadı. Neden: " + SysUtils.IntToStr(Kart.hataDetayNumarasiAl()));
				}
				//-- Sertifika ilke numaras almak icin
				ilkeNo = Kart.sertifikaIlkeNumarasiAl(Convert.ToInt16(SlotId), Convert.ToInt16(CertNo));
				if (System.String.CompareOrdinal(ilkeNo, "") != 0)
				{
					MesajKonsol.Lines.Append("Sertifika İlke No: " + ilkeNo);
				}
				else
				{
					MesajKonsol.Lines.Append("Sertifika İlke No Alınamadı. Neden: " + SysUtils.IntToStr(Kart.hataDetayNumarasiAl()));
				}
				// -- Sertifika geçerlilik sorgusu ************************************
				if (Kart.sertifikaNitelikliIbaresiKontrol(Convert.ToInt16(SlotId), Convert.ToInt16(CertNo)) == 1)
				{
					MesajKonsol.Lines.Append("Sertifika Nitelikli");
				}
				else
				{
					MesajKonsol.Lines.Append("Sertifika Nitelikli Değil");
				}
				// The OCSP query runs only when it is enabled in the settings, and its outcome is
				// logged without stopping the signing.
				if (Ay.OCSPAktif)
				{
					NoError = Kart.akilliKarttakiSertifikaOCSPSorgusuYap(Convert.ToInt16(SlotId), Convert.ToInt16(CertNo));
					if (NoError == Kart.OCSP_SERTIFIKA_GECERLI)
					{
						MesajKonsol.Lines.Append("OCSP kontrolüne göre sertifika geçerli.");
					}
					else
					{
						MesajKonsol.Lines.Append("OCSP kontrolünde hata oluştu. Neden: " + SysUtils.IntToStr(NoError));
					}
				}
				//--------------Sertifika icin Bilgi Alma Islemleri icin Bitis------------------
				//----------Sertifikanin Dogrulanmasi Islemi----------
				// ! Sertifika dogrulama islemi basarili geldi ise karti login yapiyoruz
				NoError = Kart.karttakiSertifikayiDogrula(Convert.ToInt16(SlotId), Convert.ToInt16(CertNo));
				// Only a certificate reported as SERTIFIKA_GECERLI leads to login with the PIN,
				// and only a successful login leads to signing; on any other path imzalandiMi
				// stays false.
				if (NoError == Kart.SERTIFIKA_GECERLI)
				{
					MesajKonsol.Lines.Append("Sertifika Doğrulandı");
					NoError = Kart.akilliKartLogin(Convert.ToInt16(SlotId), Password);
					if (NoError == Kart.ISLEM_TAMAM)
					{
						MesajKonsol.Lines.Append("Login başarılı");
						imzaBoyut = Kart.karttaDosyadanImzaOlustur(Convert.ToInt16(SlotId), Convert.ToInt16(CertNo), Edit1.Text, Kart.ORIJINAL_VERI_IMZA_SONUCUNDA_BULUNSUN);
						// The logged size also feeds the result: a size of 0 or less counts as
						// failure even if the file write reports ISLEM_TAMAM.
						MesajKonsol.Lines.Append("İmza Boyutu: " + SysUtils.IntToStr(imzaBoyut));
						// ! Imza Yapma yontemlerinden birisi olan (Tek basina Imza) imza ciktisini
						// ! bellek icinde tutma ve bunu dosyaya yazma tercihi
						imzaVerisi = Kart.imzayiAl_VarOut();
						// ! Belleğin içinde tuttuğumuz imzayı alırız
						NoError = Kart.bellektekiImzayiDosyayaYaz(Edit2.Text);
						// Imzayi dosyaya kaydeder
						imzalandiMi = (imzaBoyut > 0) && (NoError == Kart.ISLEM_TAMAM);
						//---------------------------------------- imzadaki bilgileri alma ---
						imzaZaman = Kart.imzadanOlusturmaZamaniAl(imzaVerisi);
						if (System.String.CompareOrdinal(imzaZaman, "") != 0)
						{
							MesajKonsol.Lines.Append("İmza oluşturma zamanı: " + imzaZaman);
						}
						else
						{
							MesajKonsol.Lines.Append("İmzadan oluşturma zamanı alınamadı. Neden: " + SysUtils.IntToStr(Kart.hataDetayNumarasiAl()));
						}
						imzadaSertifikaBaslik = Kart.imzadanSertifikaSahibiIsimAl(imzaVerisi);
						{
							if (System.String.CompareOrdinal(imzadaSertifikaBaslik, "") != 0)
							{
								MesajKonsol.Lines.Append("İmza sertifika sahibi: " + imzadaSertifikaBaslik);
							}
							else
							{
								MesajKonsol.Lines.Append("İmzadan sertifika sahibi isim alınamadı. Neden: " + SysUtils.IntToStr(Kart.hataDetayNumarasiAl()));
							}
						}
						// ! Imza bellekte ise Imza Tek Basina Dogrulama
						NoError = Kart.imzaTekBasinaDogrula_VarInp(imzaVerisi);
						// The new signature is checked once more from memory; the outcome is only
						// logged.
						if (NoError == Kart.DOGRULAMA_SONUCU_IMZA_GECERLI)
						{
							MesajKonsol.Lines.Append("Doğrulama Sonucu imza geçerli.");
						}
						else
						{
							MesajKonsol.Lines.Append("Doğrulama işleminde sorun oluştu. Neden: " + SysUtils.IntToStr(NoError));
						}
						NoError = Kart.akilliKartLogout(Convert.ToInt16(SlotId));
						if (NoError == Kart.ISLEM_TAMAM)
						{
							MesajKonsol.Lines.Append("Logout başarılı.");
						}
						else
						{
							MesajKonsol.Lines.Append("Logout işleminde sorun oluştu. Neden: " + SysUtils.IntToStr(NoError));
						}
					}
					else 
					{
						MesajKonsol.Lines.Append("Login başarısız. Neden: " + SysUtils.IntToStr(NoError));
						// After a failed login, the remaining PIN tries are read from the card and
						// logged, and logout is not called.
						MesajKonsol.Lines.Append("PİN KODU HATALI! KALAN PİN DENEME HAK SAYISI: " + Convert.ToString(Kart.akilliKartKalanPINDenemeHakSayisiAl(Convert.ToInt16(SlotId))));
					}
				}
				else
				{
					MesajKonsol.Lines.Append("Sertifika Doğrulanamadı");
				}
				//----------Sertifikanin Dogrulanmasi islemi Sonu----------
				// ! Işleri halletikten sonra kartin oturumunu kapatma islemi
				NoError = Kart.akilliKartOturumKapat(Convert.ToInt16(SlotId));
				if (NoError == Kart.ISLEM_TAMAM)
				{
					MesajKonsol.Lines.Append("Akıllı Kart oturumu başariyla kapandı.");
				}
				else
				{
					MesajKonsol.Lines.Append("Akıllı Kart oturumu kapanamadı. Neden: " + SysUtils.IntToStr(NoError));
				}
			}
			else
			{
				MesajKonsol.Lines.Append("Slot: " + SysUtils.IntToStr(SlotId) + " oturum açılamadı.");
			}
			// ! Program uzerinde iÅim bittiginde tum slotlarin oturumunu kapatabiliriz.
			NoError = Kart.akilliKartIslemleriniSonlandir();
			// Reached on every path except the early return after a failed library load. Card work
			// is ended before the library memory is cleared and the card and settings objects are
			// freed.
			if (NoError == Kart.ISLEM_TAMAM)
			{
				MesajKonsol.Lines.Append("Akıllı kart işlemleri sonlandırıldı.");
			}
			else
			{
				MesajKonsol.Lines.Append("Akıllı kart işlemleri sonlandırılamadı. Neden: " + SysUtils.IntToStr(NoError));
			}
			Kart.bellekTemizle();
			// ! Akilli kart sinifindan referansi dusuruyorum. free java ' nin garbage collector'u gibi
			TObjectHelper.Free(Kart);
			Ay.Free();
			return imzalandiMi;
		}

		
		/// <summary>
		/// Loads the root certificates listed in DM1.SertifikaList from crt\ into Kart, and logs
		/// whether every one of them loaded.
		/// </summary>
		public void KokSertifikalariYukle(ActiveX_IMZA_APILib.KartImzaP11Class Kart)
		{
			string CrtDosyaAdi;
			short NoError;
			int i;
			int sonIndex;
			string sertifikaTipi;
			string sertifikaAdi;
			bool olmayan;
			
			// yuklenecek certler icin
			CrtDosyaAdi = SysUtils.ExtractFilePath(Borland.Vcl.Units.Forms.Application.ExeName) + "crt\\";
			NoError = Kart.ISLEM_TAMAM;
			// Sertifikalarin yuklenebilmesi icin
			olmayan = false;
			
			sonIndex = DataModule1.Units.DataModule1.DM1.SertifikaList.Count - 1;
			i = 0;
			if (sonIndex >= i)
			{
				sonIndex++;
				do
				{
					// Each list line is read as a type letter, one skipped character, then a file
					// name under crt\. For example, from the 10-character line N:root.crt,
					// sertifikaTipi is N, and Copy from position 3 for 8 characters gives
					// root.crt.
					sertifikaTipi = Sys.Copy(DataModule1.Units.DataModule1.DM1.SertifikaList.get_Strings(i), 1, 1);
					sertifikaAdi = Sys.Copy(DataModule1.Units.DataModule1.DM1.SertifikaList.get_Strings(i), 3, (DataModule1.Units.DataModule1.DM1.SertifikaList.get_Strings(i) ?? "").Length - 2);
					// N loads through kokSertifikaDosyadanYukle and B through
					// kokSertifikaBase64DosyadanYukle. Any other letter loads nothing, and NoError
					// keeps the previous line's result (ISLEM_TAMAM for the first line).
					if (System.String.CompareOrdinal(sertifikaTipi, "N") == 0)
					{
						NoError = Kart.kokSertifikaDosyadanYukle(CrtDosyaAdi + sertifikaAdi);
					}
					if (System.String.CompareOrdinal(sertifikaTipi, "B") == 0)
					{
						NoError = Kart.kokSertifikaBase64DosyadanYukle(CrtDosyaAdi + sertifikaAdi);
					}
					// A failed root certificate only sets olmayan. Signing or verifying still goes
					// on, and only the logged message differs.
					if (NoError != Kart.ISLEM_TAMAM)
					{
						olmayan = true;
					}
					i++;
				} while (!(i == sonIndex));
			}
			if (olmayan == false)
			{
				MesajKonsol.Lines.Append("Kök Sertifikalar başarıyla yüklendi.");
			}
			else
			{
				MesajKonsol.Lines.Append("Kök Sertifikalar yüklenirken hata oluştu.");
			}
		}

		
		/// <summary>
		/// Verifies the signature in Edit1's file against the root certificates. Only a valid
		/// signature fills DM1's verification fields and opens the verification form; the document
		/// inside is written to Edit2.Text only when that form leaves DogrulamaSonuc = 1.
		/// </summary>
		public void Dogrula()
		{
			ActiveX_IMZA_APILib.KartImzaP11Class Kart;
			short NoError;
			object imzaVerisi;
			UntSignaXSettings.TSignaXSettings Ay;
			
			MesajKonsol.Lines.Clear();
			MesajKonsol.Lines.Append("Belge doğrulanıyor");
			MesajKonsol.Lines.Append("Belge adı: " + Edit1.Text);
			// No card session is opened here: only the settings and root certificates are loaded
			// before the signed file's bytes are checked.
			Kart = new ActiveX_IMZA_APILib.KartImzaP11Class();
			Kart.imzaNesnesiOlustur();
			Ay = new UntSignaXSettings.TSignaXSettings(SysUtils.ExtractFilePath(Borland.Vcl.Units.Forms.Application.ExeName) + "SignaxSet.ini");
			Ay.Oku();
			KokSertifikalariYukle(Kart);
			// ! Imzali dosyanin icerigi, Imzala'daki imzayiAl_VarOut gibi imza olarak verilir
			imzaVerisi = System.IO.File.ReadAllBytes(Edit1.Text);
			NoError = Kart.imzaTekBasinaDogrula_VarInp(imzaVerisi);
			if (NoError == Kart.DOGRULAMA_SONUCU_IMZA_GECERLI)
			{
				MesajKonsol.Lines.Append("Doğrulama Sonucu imza geçerli.");
				DataModule1.Units.DataModule1.DM1.DogrulananDosya = Edit1.Text;
				DataModule1.Units.DataModule1.DM1.YazilacakDosya = Edit2.Text;
				DataModule1.Units.DataModule1.DM1.imzalayan = Kart.imzadanSertifikaSahibiIsimAl(imzaVerisi);
				MesajKonsol.Lines.Append("İmza sertifika sahibi: " + DataModule1.Units.DataModule1.DM1.imzalayan);
				DataModule1.Units.DataModule1.DM1.imzaEPosta = Kart.imzadanSertifikaSahibiEPostaAdresiAl(imzaVerisi);
				DataModule1.Units.DataModule1.DM1.imzaKokIsim = Kart.imzadanSertifikaKokIsimAl(imzaVerisi);
				MesajKonsol.Lines.Append("Sertifika Kök İsim: " + DataModule1.Units.DataModule1.DM1.imzaKokIsim);
				DataModule1.Units.DataModule1.DM1.imzaAmac = Kart.imzadanSertifikaKullanimAmaciAl(imzaVerisi);
				DataModule1.Units.DataModule1.DM1.imzaSeriNo = Kart.imzadanSertifikaninSeriNumarasiniAl(imzaVerisi);
				DataModule1.Units.DataModule1.DM1.imzaZamani = Kart.imzadanOlusturmaZamaniAl(imzaVerisi);
				MesajKonsol.Lines.Append("İmza oluşturma zamanı: " + DataModule1.Units.DataModule1.DM1.imzaZamani);
				// 999: OCSP is off in SignaxSet.ini, and the verification form says so.
				DataModule1.Units.DataModule1.DM1.imzaOCSPSonucu = 999;
				if (Ay.OCSPAktif)
				{
					DataModule1.Units.DataModule1.DM1.imzaOCSPSonucu = Kart.imzadanSertifikaOCSPSorgusuYap(imzaVerisi);
					MesajKonsol.Lines.Append("OCSP sonucu: " + SysUtils.IntToStr(DataModule1.Units.DataModule1.DM1.imzaOCSPSonucu));
				}
				// Reset to 0 before the form opens, so a value of 1 can only come from that form;
				// any other value skips writing the document.
				DataModule1.Units.DataModule1.DM1.DogrulamaSonuc = 0;
				formImzaDogrula.Units.formImzaDogrula.frmImzaDogrula = new formImzaDogrula.TfrmImzaDogrula(this);
				try
				{
					formImzaDogrula.Units.formImzaDogrula.frmImzaDogrula.ShowModal();
				}
				finally
				{
					formImzaDogrula.Units.formImzaDogrula.frmImzaDogrula.Free();
				}
				if (DataModule1.Units.DataModule1.DM1.DogrulamaSonuc == 1)
				{
					NoError = Kart.imzadanOrijinalVeriyiDosyayaYaz(imzaVerisi, Edit2.Text);
					if (NoError == Kart.ISLEM_TAMAM)
					{
						MesajKonsol.Lines.Append("Belge yazıldı: " + Edit2.Text);
					}
					else
					{
						MesajKonsol.Lines.Append("Belge yazılamadı. Neden: " + SysUtils.IntToStr(NoError));
					}
				}
			}
			else
			{
				MesajKonsol.Lines.Append("Doğrulama işleminde sorun oluştu. Neden: " + SysUtils.IntToStr(NoError));
			}
			// This cleanup runs whether or not the signature was valid.
			Kart.bellekTemizle();
			TObjectHelper.Free(Kart);
			Ay.Free();
		}

		
		/// <summary>
		/// Derives Edit2 from Edit1 by swapping the extension: .txt in verify mode and .dim in sign
		/// mode. For docs\rapor.xml, the name rapor.xml loses its 4-character extension, Copy keeps
		/// the first 5 characters, and in sign mode Edit2 becomes docs\rapor.dim. An empty Edit1 or
		/// any other index leaves Edit2 as it was.
		/// </summary>
		public void CiktiDosyaSet()
		{
			string dosyaPath;
			string dosyaName;
			if (RadioGroup1.ItemIndex == 0 && System.String.CompareOrdinal(Edit1.Text, "") != 0)
			{
				// Dogrulanan dosyanin sonuna txt uzantisini ekle
				dosyaPath = SysUtils.ExtractFilePath(Edit1.Text);
				dosyaName = SysUtils.ExtractFileName(Edit1.Text);
				dosyaName = Sys.Copy(dosyaName, 1, (dosyaName ?? "").Length - (SysUtils.ExtractFileExt(dosyaName) ?? "").Length);
				Edit2.Text = dosyaPath + dosyaName + ".txt";
			}
			if (RadioGroup1.ItemIndex == 1 && System.String.CompareOrdinal(Edit1.Text, "") != 0)
			{
				// Imza atilan dosyayi kendi uzantisiz dosya adiyla dim
				// uzantisina cevir
				dosyaPath = SysUtils.ExtractFilePath(Edit1.Text);
				dosyaName = SysUtils.ExtractFileName(Edit1.Text);
				dosyaName = Sys.Copy(dosyaName, 1, (dosyaName ?? "").Length - (SysUtils.ExtractFileExt(dosyaName) ?? "").Length);
				Edit2.Text = dosyaPath + dosyaName + ".dim";
			}
		}
		
		#endregion
		
	}
}
