object frmImzaDogrula: TfrmImzaDogrula
  Width = 640
  Height = 480
  Caption = 'İmza Doğrulama'
  OnCreate = FormCreate
  object GroupBox1: TGroupBox
    Align = alClient
    Caption = 'İmza geçerli'
    object Label3: TLabel
      Left = 12
      Top = 24
      Caption = 'Doğrulanan dosya'
    end
    object Edit1: TEdit
      Left = 12
      Top = 44
      Width = 600
      ReadOnly = True
    end
    object Label4: TLabel
      Left = 12
      Top = 74
      Caption = 'Belgenin yazılacağı dosya'
    end
    object Edit2: TEdit
      Left = 12
      Top = 94
      Width = 600
      ReadOnly = True
    end
    object ListView1: TListView
      Left = 12
      Top = 128
      Width = 600
      Height = 190
      Columns = <
        item
          Caption = 'Alan'
          Width = 180
        end
        item
          Caption = 'Değer'
          Width = 400
        end>
    end
    object Label5: TLabel
      Left = 12
      Top = 328
    end
    object Label2: TLabel
      Left = 12
      Top = 362
      Caption = 'Belge çıkış dosyasına yazılsın mı?'
    end
    object BitBtn2: TBitBtn
      Left = 392
      Top = 390
      Width = 105
      Height = 30
      Caption = 'Tamam'
      Default = True
      OnClick = BitBtn2Click
    end
    object BitBtn1: TBitBtn
      Left = 507
      Top = 390
      Width = 105
      Height = 30
      Caption = 'İptal'
      OnClick = BitBtn1Click
    end
  end
end
