object frmSertifikalar: TfrmSertifikalar
  Width = 700
  Height = 380
  Caption = 'Sertifikalar'
  OnCreate = FormCreate
  OnShow = FormShow
  object PageControl1: TPageControl
    Align = alClient
    object TabSheet1: TTabSheet
      Caption = 'Akıllı karttaki sertifikalar'
      object Label1: TLabel
        Left = 8
        Top = 8
        Caption = 'Takılı kartlardaki tüm sertifikalar'
      end
      object ListView1: TListView
        Left = 8
        Top = 30
        Width = 670
        Height = 220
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
      object BitBtn3: TBitBtn
        Left = 8
        Top = 262
        Width = 170
        Height = 30
        Caption = 'Sertifika Bilgileri'
        OnClick = BitBtn3Click
      end
      object BitBtn1: TBitBtn
        Left = 573
        Top = 262
        Width = 105
        Height = 30
        Caption = 'Kapat'
        OnClick = BitBtn1Click
      end
    end
  end
end
