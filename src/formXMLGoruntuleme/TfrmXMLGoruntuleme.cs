/*
 * Shows a text file in a read-only view: the file named by DM1.GoruntulenecekDosyaAdi is loaded
 * into Memo1 with its name in Label1. The single button closes the form.
 */
using System.ComponentModel;
using Borland.Delphi;
using Borland.Delphi.Units;
using Borland.Vcl;
using Borland.Vcl.Units;
using DataModule1.Units;

namespace formXMLGoruntuleme
{
	[TUnitName("formXMLGoruntuleme")]
	public class TfrmXMLGoruntuleme : TForm
	{
		public TStatusBar StatusBar1;
		public TPanel Panel1;
		public TLabel Label1;
		public TPanel Panel2;
		public TPanel Panel3;
		public TBitBtn BitBtn1;
		public TMemo Memo1;

		[TIdentifier("CreateNew")]
		public TfrmXMLGoruntuleme(Component AOwner, int Dummy = 0, TCustomForm.__n42ae3995bb5a27f8201ec102 FCreateInfo = default(TCustomForm.__n42ae3995bb5a27f8201ec102)) : base(AOwner, Dummy, FCreateInfo)
		{
		}

		public TfrmXMLGoruntuleme(Component AOwner) : base(AOwner)
		{
		}

		/// <summary>
		/// The file name is read at creation, so DM1.GoruntulenecekDosyaAdi must be set before the
		/// form is created. A load error is raised out of FormCreate.
		/// </summary>
		public void FormCreate(object Sender)
		{
			Label1.Caption = "Dosya : " + DataModule1.Units.DataModule1.DM1.GoruntulenecekDosyaAdi;
			Memo1.Lines.LoadFromFile(DataModule1.Units.DataModule1.DM1.GoruntulenecekDosyaAdi);
		}

		public void BitBtn1Click(object Sender)
		{
			Close();
		}
	}
}
