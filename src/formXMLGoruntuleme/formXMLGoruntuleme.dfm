object frmXMLGoruntuleme: TfrmXMLGoruntuleme
  Width = 640
  Height = 480
  Caption = 'Belge'
  OnCreate = FormCreate
  object Panel1: TPanel
    Align = alTop
    Height = 30
    object Label1: TLabel
      Left = 8
      Top = 8
    end
  end
  object Panel3: TPanel
    Align = alBottom
    Height = 44
    object BitBtn1: TBitBtn
      Left = 510
      Top = 7
      Width = 105
      Height = 30
      Caption = 'Kapat'
      Default = True
      OnClick = BitBtn1Click
    end
  end
  object Memo1: TMemo
    Align = alClient
    ReadOnly = True
  end
end
