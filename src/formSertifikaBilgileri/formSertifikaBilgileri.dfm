object frmSertifikaBilgileri: TfrmSertifikaBilgileri
  Width = 640
  Height = 520
  Caption = 'Sertifika Bilgileri'
  OnCreate = FormCreate
  object PageControl1: TPageControl
    Align = alClient
    object TabSheet1: TTabSheet
      Caption = 'Ayrıntılar'
      object Image1: TImage
        Left = 8
        Top = 8
        Width = 24
        Height = 24
      end
      object Label1: TLabel
        Left = 40
        Top = 12
      end
      object ListView1: TListView
        Left = 8
        Top = 40
        Width = 610
        Height = 270
        Columns = <
          item
            Caption = 'Alan'
            Width = 200
          end
          item
            Caption = 'Değer'
            Width = 390
          end>
        OnChange = ListView1Change
      end
      object Memo1: TMemo
        Left = 8
        Top = 318
        Width = 610
        Height = 80
        ReadOnly = True
      end
      object BitBtn1: TBitBtn
        Left = 513
        Top = 406
        Width = 105
        Height = 30
        Caption = 'Kapat'
        Default = True
        OnClick = BitBtn1Click
      end
    end
  end
end
