object frmProgramHakkinda: TfrmProgramHakkinda
  Width = 380
  Height = 200
  Caption = 'Hakkında'
  OnCreate = FormCreate
  object Panel1: TPanel
    Align = alClient
    object Label1: TLabel
      Left = 20
      Top = 20
      Caption = 'Elektronik imza programı'
    end
    object LblVersion: TLabel
      Left = 20
      Top = 50
    end
    object BitBtn1: TBitBtn
      Left = 250
      Top = 110
      Width = 100
      Height = 30
      Caption = 'Tamam'
      Default = True
      OnClick = BitBtn1Click
    end
  end
end
