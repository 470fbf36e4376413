-- 本頁讀取的資料表與欄位(SQL Server 與 PostgreSQL 皆可執行);日期為文字 yyyy/MM/dd,年度為民國年
CREATE TABLE basBaseData (sysOrgName varchar(100));
CREATE TABLE basDep (depDepCode varchar(10) PRIMARY KEY, depDepName varchar(50));
CREATE TABLE codPlanCode (codCodeVer int NOT NULL, plnPlanCode varchar(20) NOT NULL, plnPlanName varchar(100), plnLevel int,
    plnCreateDate varchar(10), plnStopFlag varchar(1), plnStopDate varchar(10), PRIMARY KEY (codCodeVer, plnPlanCode));
CREATE TABLE codOutlayCode (codCodeVer int NOT NULL, oulOutlayCode varchar(20) NOT NULL, oulOutlayName varchar(100),
    PRIMARY KEY (codCodeVer, oulOutlayCode));
CREATE TABLE actMain (acmYear int NOT NULL, acmNo int NOT NULL, acmDate varchar(10), acmWordNum varchar(20), acmBgtUnitNo varchar(10),
    acmWorkUnitNo varchar(10), acmWorkUserName varchar(20), acmPassFlag varchar(1), PRIMARY KEY (acmYear, acmNo));
CREATE TABLE actVisa (acmYear int NOT NULL, acmNo int NOT NULL, acvOutlayYear int, acvPlanCode varchar(20), acvOutlayCode varchar(20),
    acvPayName varchar(100), acvMoney decimal(14, 2), acvExchNo varchar(20));
