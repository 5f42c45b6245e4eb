object frmAyarlar: TfrmAyarlar
  Width = 440
  Height = 420
  Caption = 'Ayarlar'
  OnCreate = FormCreate
  object Panel1: TPanel
    Align = alClient
    object CheckBox1: TCheckBox
      Left = 12
      Top = 10
      Width = 400
      Caption = 'OCSP ile sertifika kontrolü yapılsın'
    end
    object RadioGroup1: TRadioGroup
      Left = 12
      Top = 40
      Width = 400
      Height = 200
      Caption = 'Akıllı kart tipi'
      Items.Strings = (
        'siecap11.dll'
        'cmP11.dll'
        'kpkcs11hash.dll'
        'gclib.dll'
        'OCSCryptolib_P11.dll'
        'Diğer'
        'akisp11.dll')
      OnClick = RadioGroup1Click
    end
    object Label1: TLabel
      Left = 12
      Top = 250
      Caption = 'Akıllı kart kütüphanesi'
    end
    object Edit1: TEdit
      Left = 12
      Top = 270
      Width = 400
    end
    object BitBtn1: TBitBtn
      Left = 190
      Top = 320
      Width = 105
      Height = 30
      Caption = 'Tamam'
      Default = True
      OnClick = BitBtn1Click
    end
    object BitBtn2: TBitBtn
      Left = 305
      Top = 320
      Width = 105
      Height = 30
      Caption = 'İptal'
      OnClick = BitBtn2Click
    end
  end
end
