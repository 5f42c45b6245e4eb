object frmImzaAt: TfrmImzaAt
  Width = 700
  Height = 520
  Caption = 'Sertifika Seçimi'
  OnCreate = FormCreate
  object Panel1: TPanel
    Align = alTop
    Height = 200
    object Label1: TLabel
      Left = 8
      Top = 8
      Caption = 'İmzalamak istediğiniz sertifikayı seçip Tamam ile devam ediniz.'
    end
    object ListView1: TListView
      Left = 8
      Top = 30
      Width = 670
      Height = 160
      Columns = <
        item
          Caption = 'Sertifika Sahibi'
          Width = 190
        end
        item
          Caption = 'Kök Sertifika'
          Width = 190
        end
        item
          Caption = 'Geçerlilik Bitiş'
          Width = 150
        end
        item
          Caption = 'Slot'
          Width = 60
        end
        item
          Caption = 'No'
          Width = 60
        end>
    end
  end
  object Panel2: TPanel
    Align = alBottom
    Height = 46
    object BitBtn3: TBitBtn
      Left = 8
      Top = 8
      Width = 170
      Height = 30
      Caption = 'Sertifika Bilgileri'
      OnClick = BitBtn3Click
    end
    object BitBtn2: TBitBtn
      Left = 460
      Top = 8
      Width = 105
      Height = 30
      Caption = 'Tamam'
      Default = True
      OnClick = BitBtn2Click
    end
    object BitBtn1: TBitBtn
      Left = 573
      Top = 8
      Width = 105
      Height = 30
      Caption = 'İptal'
      OnClick = BitBtn1Click
    end
  end
  object Label4: TLabel
    Align = alTop
  end
  object Memo1: TMemo
    Align = alClient
    ReadOnly = True
  end
end
