-- 本地数据库 SCANINFO.db 的表结构，数据库文件不存在时由 ClsSQLiteDataHepler 执行
CREATE TABLE Dishes (code TEXT, barcode TEXT, typecode TEXT, name TEXT, price REAL, price2 REAL, price3 REAL, price4 REAL,
  unit TEXT, unit2 TEXT, unit3 TEXT, unit4 TEXT, weightunit TEXT, iscommented TEXT, way TEXT, zjf TEXT);
CREATE TABLE BaseData (code TEXT, name TEXT, Type INTEGER, zjf TEXT, remark TEXT);
CREATE TABLE PackageDetail (classcode TEXT, dishescode TEXT, Qty REAL, price REAL, unit TEXT, isdefault TEXT, groupno TEXT);
CREATE TABLE recommendDetail (classcode TEXT, dishescode TEXT, Qty REAL, price REAL, unit TEXT, isdefault TEXT, groupno TEXT);
CREATE TABLE DishesInfo (DataType INTEGER, code TEXT, barcode TEXT, name TEXT, tableno TEXT, qty REAL, price REAL,
  CountingQty INTEGER, CustomerQty INTEGER, nUnitFlag INTEGER, dtReceive TEXT, unit TEXT, pdcode TEXT, iswait INTEGER,
  packageno TEXT, seqno TEXT, oper TEXT, optime TEXT, bUseFlag TEXT);
CREATE TABLE Goods (cgoodsID TEXT, cbarcode TEXT, cgoodsname TEXT, famount REAL, foutprice_2 REAL);
CREATE TABLE CommandInfo (typecode TEXT, machineno TEXT, param3 TEXT, param4 TEXT, param5 TEXT, param6 TEXT, param7 TEXT,
  param8 TEXT, commandtype INTEGER, dtReceive TEXT, oper TEXT, optime TEXT, bUseFlag TEXT);
