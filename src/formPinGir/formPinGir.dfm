object frmPinGir: TfrmPinGir
  Width = 260
  Height = 330
  Caption = 'PIN Girişi'
  object Label1: TLabel
    Left = 16
    Top = 12
    Caption = 'PIN kodunu giriniz'
  end
  object EditPassword: TEdit
    Left = 16
    Top = 34
    Width = 210
    PasswordChar = '*'
  end
  object BitBtn1: TBitBtn
    Left = 16
    Top = 70
    Width = 66
    Height = 36
    Caption = '1'
    OnClick = BitBtn1Click
  end
  object BitBtn2: TBitBtn
    Left = 88
    Top = 70
    Width = 66
    Height = 36
    Caption = '2'
    OnClick = BitBtn2Click
  end
  object BitBtn3: TBitBtn
    Left = 160
    Top = 70
    Width = 66
    Height = 36
    Caption = '3'
    OnClick = BitBtn3Click
  end
  object BitBtn4: TBitBtn
    Left = 16
    Top = 112
    Width = 66
    Height = 36
    Caption = '4'
    OnClick = BitBtn4Click
  end
  object BitBtn5: TBitBtn
    Left = 88
    Top = 112
    Width = 66
    Height = 36
    Caption = '5'
    OnClick = BitBtn5Click
  end
  object BitBtn6: TBitBtn
    Left = 160
    Top = 112
    Width = 66
    Height = 36
    Caption = '6'
    OnClick = BitBtn6Click
  end
  object BitBtn7: TBitBtn
    Left = 16
    Top = 154
    Width = 66
    Height = 36
    Caption = '7'
    OnClick = BitBtn7Click
  end
  object BitBtn8: TBitBtn
    Left = 88
    Top = 154
    Width = 66
    Height = 36
    Caption = '8'
    OnClick = BitBtn8Click
  end
  object BitBtn9: TBitBtn
    Left = 160
    Top = 154
    Width = 66
    Height = 36
    Caption = '9'
    OnClick = BitBtn9Click
  end
  object BitBtn11: TBitBtn
    Left = 16
    Top = 196
    Width = 66
    Height = 36
    Caption = 'Sil'
    OnClick = BitBtn11Click
  end
  object BitBtn10: TBitBtn
    Left = 88
    Top = 196
    Width = 66
    Height = 36
    Caption = '0'
    OnClick = BitBtn10Click
  end
  object BitBtn13: TBitBtn
    Left = 16
    Top = 246
    Width = 102
    Height = 32
    Caption = 'Tamam'
    Default = True
    OnClick = BitBtn13Click
  end
  object BitBtn12: TBitBtn
    Left = 124
    Top = 246
    Width = 102
    Height = 32
    Caption = 'İptal'
    OnClick = BitBtn12Click
  end
end
