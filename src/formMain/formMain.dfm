object frmMain: TfrmMain
  Width = 660
  Height = 540
  Caption = 'Elektronik İmza'
  OnCreate = FormCreate
  OnShow = FormShow
  object ToolBar1: TToolBar
    Align = alTop
    Height = 34
    object ToolButton1: TToolButton
      Width = 110
      Caption = 'Sertifikalar'
      OnClick = ToolButton1Click
    end
    object ToolButton3: TToolButton
      Style = tbsSeparator
    end
    object ToolButton2: TToolButton
      Width = 110
      Caption = 'Ayarlar'
      OnClick = ToolButton2Click
    end
    object ToolButton4: TToolButton
      Style = tbsSeparator
    end
    object ToolButton6: TToolButton
      Width = 110
      Caption = 'Hakkında'
      OnClick = ToolButton6Click
    end
  end
  object Panel1: TPanel
    Align = alTop
    Height = 210
    object Label1: TLabel
      Left = 12
      Top = 10
      Caption = 'Giriş dosyası'
    end
    object Edit1: TEdit
      Left = 12
      Top = 30
      Width = 500
      OnChange = Edit1Change
    end
    object BitBtn2: TBitBtn
      Left = 520
      Top = 28
      Width = 110
      Height = 28
      Caption = 'Seç...'
      OnClick = BitBtn2Click
    end
    object Label2: TLabel
      Left = 12
      Top = 62
      Caption = 'Çıkış dosyası'
    end
    object Edit2: TEdit
      Left = 12
      Top = 82
      Width = 500
    end
    object BitBtn7: TBitBtn
      Left = 520
      Top = 80
      Width = 110
      Height = 28
      Caption = 'Seç...'
      OnClick = BitBtn7Click
    end
    object RadioGroup1: TRadioGroup
      Left = 12
      Top = 118
      Width = 220
      Height = 80
      Caption = 'İşlem'
      ItemIndex = 1
      Items.Strings = (
        'Dosyayı doğrula'
        'Dosyayı imzala')
      OnClick = RadioGroup1Click
    end
    object BitBtn3: TBitBtn
      Left = 250
      Top = 126
      Width = 120
      Height = 30
      Caption = 'İmzala'
      OnClick = BitBtn3Click
    end
    object BitBtn4: TBitBtn
      Left = 380
      Top = 126
      Width = 120
      Height = 30
      Caption = 'Doğrula'
      OnClick = BitBtn4Click
    end
    object BitBtn5: TBitBtn
      Left = 250
      Top = 164
      Width = 120
      Height = 30
      Caption = 'Görüntüle'
      OnClick = BitBtn5Click
    end
    object BitBtn6: TBitBtn
      Left = 510
      Top = 164
      Width = 120
      Height = 30
      Caption = 'Çıkış'
      OnClick = BitBtn6Click
    end
  end
  object StatusBar1: TStatusBar
    Panels = <
      item
        Width = 300
      end>
  end
  object MesajKonsol: TRichEdit
    Align = alClient
    ReadOnly = True
    OnChange = MesajKonsolChange
  end
  object OpenDialog1: TOpenDialog
  end
  object SaveDialog1: TSaveDialog
  end
end
