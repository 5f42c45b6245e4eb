object DM1: TDM1
  OnCreate = DataModuleCreate
  OnDestroy = DataModuleDestroy
end
