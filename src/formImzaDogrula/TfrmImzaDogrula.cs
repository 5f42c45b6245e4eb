/*
 * Shows the result of a signature verification that was already stored in DM1. On creation, the
 * form fills two edits with the file names and fills a list view with signer, certificate and time
 * fields. It turns the OCSP code into a status message. The two buttons write DogrulamaSonuc into
 * DM1 before closing, so the caller can read the user's choice.
 */
using System.ComponentModel;
using Borland.Delphi;
using Borland.Delphi.Units;
using Borland.Vcl;
using Borland.Vcl.Units;
using DataModule1.Units;

namespace formImzaDogrula
{
	/// <summary>
	/// Imza dogrulama programı
	/// </summary>
	[TUnitName("formImzaDogrula")]
	public class TfrmImzaDogrula : TForm
	{
		public TGroupBox GroupBox1;
		public TImage Image1;
		public TLabel Label1;
		public TListView ListView1;
		public TImage Image2;
		public TLabel Label2;
		public TBitBtn BitBtn1;
		public TBitBtn BitBtn2;
		public TImageList ImageList1;
		public TLabel Label3;
		public TEdit Edit1;
		public TLabel Label4;
		public TEdit Edit2;
		public TLabel Label5;

		[TIdentifier("CreateNew")]
		public TfrmImzaDogrula(Component AOwner, int Dummy = 0, TCustomForm.__n42ae3995bb5a27f8201ec102 FCreateInfo = default(TCustomForm.__n42ae3995bb5a27f8201ec102)) : base(AOwner, Dummy, FCreateInfo)
		{
		}

		public TfrmImzaDogrula(Component AOwner) : base(AOwner)
		{
		}

		/// <summary>
		/// Sets 1, while BitBtn1Click sets 0. Closing the form any other way leaves DogrulamaSonuc
		/// as it was.
		/// </summary>
		public void BitBtn2Click(object Sender)
		{
			DataModule1.Units.DataModule1.DM1.DogrulamaSonuc = 1;
			Close();
		}

		public void BitBtn1Click(object Sender)
		{
			DataModule1.Units.DataModule1.DM1.DogrulamaSonuc = 0;
			Close();
		}

		public void FormCreate(object Sender)
		{
			// Edit1 shows the verified file and Edit2 the file to be written. Both are copied from
			// DM1 once, at creation.
			Edit1.Text = DataModule1.Units.DataModule1.DM1.DogrulananDosya;
			Edit2.Text = DataModule1.Units.DataModule1.DM1.YazilacakDosya;
			// Six rows are added in a fixed order. Each uses image 0 except the signing purpose
			// row, which uses image 1.
			var imzalayanSatiri = ListView1.Items.Add();
			imzalayanSatiri.ImageIndex = 0;
			imzalayanSatiri.Caption = "İmzalayan";
			imzalayanSatiri.SubItems.Append(DataModule1.Units.DataModule1.DM1.imzalayan);
			var ePostaSatiri = ListView1.Items.Add();
			ePostaSatiri.ImageIndex = 0;
			ePostaSatiri.Caption = "İmzalayan e-Posta";
			ePostaSatiri.SubItems.Append(DataModule1.Units.DataModule1.DM1.imzaEPosta);
			var kokIsimSatiri = ListView1.Items.Add();
			kokIsimSatiri.ImageIndex = 0;
			kokIsimSatiri.Caption = "Kök İsim";
			kokIsimSatiri.SubItems.Append(DataModule1.Units.DataModule1.DM1.imzaKokIsim);
			var amacSatiri = ListView1.Items.Add();
			amacSatiri.ImageIndex = 1;
			amacSatiri.Caption = "İmza Amacı";
			// Only the purpose value is passed through UTF8Decode. The other fields are shown
			// exactly as stored.
			amacSatiri.SubItems.Append(Borland.Delphi.Units.System.UTF8Decode(DataModule1.Units.DataModule1.DM1.imzaAmac));
			var seriNoSatiri = ListView1.Items.Add();
			seriNoSatiri.ImageIndex = 0;
			seriNoSatiri.Caption = "Sertifika Seri No";
			seriNoSatiri.SubItems.Append(DataModule1.Units.DataModule1.DM1.imzaSeriNo);
			var zamanSatiri = ListView1.Items.Add();
			zamanSatiri.ImageIndex = 0;
			zamanSatiri.Caption = "İmza Zamanı";
			zamanSatiri.SubItems.Append(DataModule1.Units.DataModule1.DM1.imzaZamani);
			// The value 999 skips the switch and shows the "not active" message in red.
			if (DataModule1.Units.DataModule1.DM1.imzaOCSPSonucu != 999)
			{
				// Codes 60, 61, 62, 66, 67 and 68 have their own messages, and every other code
				// falls to the default warning. Only 66 changes the colour, to lime. The other
				// cases keep the label's current font colour.
				switch (DataModule1.Units.DataModule1.DM1.imzaOCSPSonucu)
				{
					case 60:
						Label5.Caption = "OCSP adresi bulunamadı!";
						break;
					case 61:
						Label5.Caption = "OCSP bağlantısı kurulamadı!";
						break;
					case 62:
						Label5.Caption = "OCSP yanıt geçersiz!";
						break;
					case 66:
						Label5.Caption = "OCSP sertifika geçerli";
						Label5.Font.Color = TColor.clLime;
						break;
					case 67:
						Label5.Caption = "UYARI: OCSP sertifika iptal edilmiş!";
						break;
					case 68:
						Label5.Caption = "UYARI: OCSP sertifika bilinmiyor!";
						break;
					default:
						Label5.Caption = "UYARI: OCSP hatası!";
						break;
				}
			}
			else
			{
				Label5.Caption = "OCSP aktif değil!";
				Label5.Font.Color = TColor.clRed;
			}
		}
	}
}
