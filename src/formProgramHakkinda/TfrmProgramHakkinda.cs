/*
 * About dialog that shows the program's version and build numbers, read from DM1 when the form is
 * created; its button closes the form.
 */
using Borland.Delphi;
using Borland.Vcl;
using System;
using System.ComponentModel;
namespace formProgramHakkinda
{
	[TUnitName("formProgramHakkinda")]
	public class TfrmProgramHakkinda : Borland.Vcl.TForm
	{

		#region User code
		
		public Borland.Vcl.TPanel Panel1;
		public Borland.Vcl.TLabel Label1;
		public Borland.Vcl.TLabel Label2;
		public Borland.Vcl.TLabel Label3;
		public Borland.Vcl.TLabel Label4;
		public Borland.Vcl.TLabel Label5;
		public Borland.Vcl.TLabel Label6;
		public Borland.Vcl.TImage Image1;
		public Borland.Vcl.TPanel Panel2;
		public Borland.Vcl.TLabel Label7;
		public Borland.Vcl.TImage Image2;
		public Borland.Vcl.TBitBtn BitBtn1;
		public Borland.Vcl.TLabel LblVersion;
		
		public TfrmProgramHakkinda(System.ComponentModel.Component AOwner) : base(AOwner)
		{
		}
		
		public void FormCreate(System.Object Sender)
		{
			// UyarlamaStr and DerlemeStr are set in DM1's create handler, so DM1 has to exist
			// before this form is made. The text matches the one on the main form's status bar.
			LblVersion.Caption = "Uyarlama: " + DataModule1.Units.DataModule1.DM1.UyarlamaStr + " Derleme: " + DataModule1.Units.DataModule1.DM1.DerlemeStr;
		}

		
		public void BitBtn1Click(System.Object Sender)
		{
			this.Close();
		}

		#endregion
		
	}
}
