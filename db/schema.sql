-- Schema of the site: the connection's own database (mfwe) holds the distributors, the
-- application look-ups and the sign-in records; each distributor's CustomerDatabase (mfclient
-- for the sample distributors) holds its groups, members, folios, transactions and fund data.

CREATE DATABASE IF NOT EXISTS mfwe;
CREATE DATABASE IF NOT EXISTS mfclient;
CREATE USER IF NOT EXISTS 'mfweb'@'127.0.0.1' IDENTIFIED BY 'mfweb';
CREATE USER IF NOT EXISTS 'mfweb'@'localhost' IDENTIFIED BY 'mfweb';
GRANT ALL ON mfwe.* TO 'mfweb'@'127.0.0.1';
GRANT ALL ON mfclient.* TO 'mfweb'@'127.0.0.1';
GRANT ALL ON mfwe.* TO 'mfweb'@'localhost';
GRANT ALL ON mfclient.* TO 'mfweb'@'localhost';

CREATE TABLE mfwe.CustMast (
  CustID INT AUTO_INCREMENT PRIMARY KEY,
  SubDomainName VARCHAR(100) NOT NULL UNIQUE,
  CustomerDatabase VARCHAR(64) NOT NULL,
  CustomerName VARCHAR(100) NOT NULL,
  Address1 VARCHAR(200),
  Address2 VARCHAR(200),
  Telephone VARCHAR(100),
  WebAddress VARCHAR(100)
);

-- One row per sign-in; SQLSessID is the id of the connection last opened for it.
CREATE TABLE mfwe.LoginSess (
  SessID INT AUTO_INCREMENT PRIMARY KEY,
  UserID INT NOT NULL,
  AppID INT NOT NULL,
  UserType INT NOT NULL,
  LoginOn DATETIME NOT NULL,
  SQLSessID BIGINT NULL
);

CREATE TABLE mfwe.LoginDataAcce (
  SessID INT NOT NULL,
  GrouID INT NOT NULL,
  AppID INT NOT NULL,
  AcceOn DATETIME NOT NULL
);

CREATE TABLE mfwe.CompPeri (
  LookupID VARCHAR(10) PRIMARY KEY,
  LookupDescription VARCHAR(50) NOT NULL,
  Sequence INT NOT NULL
);

CREATE TABLE mfwe.FinaYear (
  FinancialYear VARCHAR(20) PRIMARY KEY,
  StartDate DATE NOT NULL,
  EndDate DATE NOT NULL
);

CREATE TABLE mfclient.GrouMast (
  GrouID INT PRIMARY KEY,
  GrouCode VARCHAR(20) NOT NULL,
  GrouName VARCHAR(100) NOT NULL,
  LoginName VARCHAR(50) NOT NULL UNIQUE,
  Password VARCHAR(200) NOT NULL,
  DefaView INT NOT NULL DEFAULT 0
);

CREATE TABLE mfclient.MembMast (
  MembID INT PRIMARY KEY,
  GrouID INT NOT NULL,
  MembInde SMALLINT NOT NULL,
  Salutation VARCHAR(10),
  ShorName VARCHAR(50) NOT NULL,
  FullName VARCHAR(100) NOT NULL,
  BirtDate DATE,
  PAN VARCHAR(10),
  PersMobi VARCHAR(20),
  BusiMobi VARCHAR(20),
  PersEmai VARCHAR(100),
  BusiEmai VARCHAR(100),
  LandLine VARCHAR(20),
  ConsAddr VARCHAR(200),
  CreaOn DATETIME NOT NULL
);

CREATE TABLE mfclient.RegiMast (
  RegiID INT PRIMARY KEY,
  RegiShorName VARCHAR(50) NOT NULL,
  Addr1 VARCHAR(100), Addr2 VARCHAR(100), Addr3 VARCHAR(100), Addr4 VARCHAR(100),
  TeleNo VARCHAR(50),
  EmaiID VARCHAR(100)
);

CREATE TABLE mfclient.AMCMast (
  AMCID INT PRIMARY KEY,
  AMCShorName VARCHAR(50) NOT NULL,
  AMCName VARCHAR(100) NOT NULL,
  Addr1 VARCHAR(100), Addr2 VARCHAR(100), Addr3 VARCHAR(100),
  Telephone VARCHAR(50), Fax VARCHAR(50), Mail VARCHAR(100), WebSite VARCHAR(100),
  RegiID INT NOT NULL
);

CREATE TABLE mfclient.FundCate (
  FundCateID INT PRIMARY KEY,
  FundCateDesc VARCHAR(50) NOT NULL
);

-- The sub-categories in FundSubCateID order give the exposure report's columns.
CREATE TABLE mfclient.FundSubCate (
  FundSubCateID INT PRIMARY KEY,
  FundCateID INT NOT NULL,
  FundSubCateDesc VARCHAR(50) NOT NULL
);

CREATE TABLE mfclient.BencMast (
  BencID INT PRIMARY KEY,
  BencShorName VARCHAR(50) NOT NULL,
  BencName VARCHAR(100) NOT NULL
);

CREATE TABLE mfclient.BencValu (
  BencID INT NOT NULL,
  ValuDate DATE NOT NULL,
  BencValu DECIMAL(18,4) NOT NULL,
  PRIMARY KEY (BencID, ValuDate)
);

CREATE TABLE mfclient.FundMast (
  FundID INT PRIMARY KEY,
  AMCID INT NOT NULL,
  FundShorName VARCHAR(60) NOT NULL,
  FundName VARCHAR(150) NOT NULL,
  FundSubCateID INT NOT NULL,
  FundType VARCHAR(30),
  FundOption VARCHAR(30),
  FundClass VARCHAR(30),
  OpenDate DATE, CloseDate DATE, InceptionDate DATE,
  MinimumInvestment DECIMAL(18,2),
  FundMana VARCHAR(100),
  EntrLoad VARCHAR(50), ExitLoad VARCHAR(100),
  Objective VARCHAR(500),
  BencID INT
);

CREATE TABLE mfclient.NAVHist (
  FundID INT NOT NULL,
  NAVDate DATE NOT NULL,
  NAV DECIMAL(18,4) NOT NULL,
  PRIMARY KEY (FundID, NAVDate)
);

-- DiviRate is the dividend in percent of the face value, DiviAmou the amount a unit.
CREATE TABLE mfclient.DiviMast (
  FundID INT NOT NULL,
  RecoDate DATE NOT NULL,
  DiviRate DECIMAL(9,2) NOT NULL,
  DiviAmou DECIMAL(18,4) NOT NULL,
  PRIMARY KEY (FundID, RecoDate)
);

CREATE TABLE mfclient.BonuMast (
  FundID INT NOT NULL,
  RecoDate DATE NOT NULL,
  BonuRatiFirsValu INT NOT NULL,
  BonuRatiSecoValu INT NOT NULL,
  PRIMARY KEY (FundID, RecoDate)
);

CREATE TABLE mfclient.InduSect (
  InduSectID INT PRIMARY KEY,
  InduSect VARCHAR(60) NOT NULL
);

CREATE TABLE mfclient.CompMast (
  CompID INT PRIMARY KEY,
  CompShorName VARCHAR(60) NOT NULL,
  CompName VARCHAR(120) NOT NULL,
  InduSectID INT NOT NULL
);

-- A fund's portfolio as disclosed on AsOnDate: market value (in lakh) and share of the fund.
CREATE TABLE mfclient.FundHold (
  FundID INT NOT NULL,
  CompID INT NOT NULL,
  AsOnDate DATE NOT NULL,
  MarkValu DECIMAL(18,2) NOT NULL,
  PercHold DECIMAL(9,2) NOT NULL,
  PRIMARY KEY (FundID, CompID, AsOnDate)
);

CREATE TABLE mfclient.FoliMast (
  FoliID INT PRIMARY KEY,
  FoliNumb VARCHAR(30) NOT NULL,
  MembID INT NOT NULL,
  FundID INT NOT NULL
);

-- UnitSign: +1 the transaction adds units, -1 removes them, 0 moves no units.
CREATE TABLE mfclient.TranType (
  TranType CHAR(3) PRIMARY KEY,
  TranTypeDesc VARCHAR(40) NOT NULL,
  UnitSign INT NOT NULL
);

CREATE TABLE mfclient.TranDeta (
  TranID INT AUTO_INCREMENT PRIMARY KEY,
  FoliID INT NOT NULL,
  TranDate DATE NOT NULL,
  TranType CHAR(3) NOT NULL,
  Amount DECIMAL(18,2) NOT NULL,
  Units DECIMAL(18,4) NOT NULL,
  TradPric DECIMAL(18,4) NOT NULL,
  STT DECIMAL(18,2) NOT NULL DEFAULT 0
);
