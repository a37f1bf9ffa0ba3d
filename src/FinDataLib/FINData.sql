-- The finance database's tables that the library reads and writes, in MariaDB's SQL.
CREATE TABLE IntConfig (
  IntOrgCode VARCHAR(20) NOT NULL PRIMARY KEY,
  IntBranchCode VARCHAR(20),
  Int_uid VARCHAR(50),
  Int_pwd VARCHAR(50),
  Int_machine_name VARCHAR(50),
  Int_integrator VARCHAR(50),
  Int_product VARCHAR(50),
  Int_product_version VARCHAR(20)
);

CREATE TABLE DealerInfo (
  DealerId INT NOT NULL PRIMARY KEY,
  PrefixDealer VARCHAR(10),
  TradingName VARCHAR(100),
  TelNumber VARCHAR(20),
  InteconLoaded BOOLEAN NOT NULL DEFAULT FALSE,
  InteconBranchCode VARCHAR(20),
  InteconEmployerCode VARCHAR(20)
);

CREATE TABLE ClientUser (
  UserId INT NOT NULL PRIMARY KEY,
  InteconClientNumber VARCHAR(20),
  IdNumber VARCHAR(20),
  FirstName VARCHAR(50),
  MiddleNames VARCHAR(50),
  LastName VARCHAR(50),
  Initials VARCHAR(10),
  InteconEmployerCode VARCHAR(20),
  CellPhone VARCHAR(20),
  BirthDate DATETIME,
  PPExpiryDate DATETIME,
  Gender VARCHAR(1),
  PPICountry VARCHAR(3),
  EmailName VARCHAR(100)
);

CREATE TABLE LayByAgreement (
  LayById INT NOT NULL PRIMARY KEY,
  UserId INT NOT NULL,
  InstalmentMethod VARCHAR(20),
  LayByStatusId INT NOT NULL
);

CREATE TABLE InteconContract (
  Id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  ClientNumber VARCHAR(20),
  Initials VARCHAR(10),
  Surname VARCHAR(50),
  Empl VARCHAR(20),
  Reference VARCHAR(30),
  PromissoryID VARCHAR(20),
  Status VARCHAR(20),
  CreateDate DATETIME NOT NULL,
  Value DOUBLE NOT NULL,
  InstAmt DOUBLE NOT NULL
);

CREATE TABLE AgreementPromissory (
  PromissoryID VARCHAR(20) NOT NULL PRIMARY KEY,
  IsActive BOOLEAN NOT NULL,
  LayById INT NOT NULL
);

CREATE TABLE InteconInstallment (
  Id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  IntClientNumber VARCHAR(20),
  Surname VARCHAR(70),
  Empl VARCHAR(20),
  TType VARCHAR(20),
  Bank VARCHAR(50),
  Reference VARCHAR(30),
  PromissoryID VARCHAR(20),
  InstStatus VARCHAR(20),
  Installment INT NOT NULL,
  Cycle VARCHAR(20),
  InstDate DATETIME NOT NULL,
  Track VARCHAR(50),
  Amount DOUBLE NOT NULL,
  Contract_Number VARCHAR(30)
);

CREATE TABLE NextReply (
  Id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  reply_cd VARCHAR(10),
  response_type VARCHAR(10),
  response_cd VARCHAR(10),
  promissory_id VARCHAR(20)
);

CREATE TABLE Notifications (
  Id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  NotificationType INT NOT NULL,
  RecordID INT NOT NULL,
  LayByID INT NOT NULL,
  Attended BOOLEAN NOT NULL DEFAULT FALSE,
  AttendedBy VARCHAR(50),
  DateFinalized DATETIME
);

CREATE TABLE LBLookup (
  LayById INT NOT NULL PRIMARY KEY,
  PaymentMethod VARCHAR(20),
  AgreementStatus INT
);
