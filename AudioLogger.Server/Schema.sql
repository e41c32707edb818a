-- AudioLogger server database (MariaDB), from what the server's SQL reads and writes.
-- Run once as the database's root (safe to run again): mysql < Schema.sql
-- The server's setting ConnectionString names this database, user and password.
CREATE DATABASE IF NOT EXISTS AudioLogger CHARACTER SET utf8mb4;
CREATE USER IF NOT EXISTS 'audiologger'@'localhost' IDENTIFIED BY 'audiologger';
CREATE USER IF NOT EXISTS 'audiologger'@'127.0.0.1' IDENTIFIED BY 'audiologger';
GRANT ALL PRIVILEGES ON AudioLogger.* TO 'audiologger'@'localhost';
GRANT ALL PRIVILEGES ON AudioLogger.* TO 'audiologger'@'127.0.0.1';
USE AudioLogger;

-- Users. ID is given by the server (MAX(id)+1); Roles: 0x40.. system, 0x20.. play manager,
-- 0x10.. archive manager, 0x08.. public. logindate>logout means logged in.
CREATE TABLE IF NOT EXISTS `Character` (
  ID BIGINT NOT NULL PRIMARY KEY,
  UserName NVARCHAR(50) NOT NULL,
  Password NVARCHAR(50) NULL,
  FirstName NVARCHAR(50) NULL,
  LastName NVARCHAR(50) NULL,
  Sex TINYINT(1) NOT NULL DEFAULT 0,
  `Enable` TINYINT(1) NOT NULL DEFAULT 1,
  Roles BIGINT NOT NULL,
  logindate DATETIME(3) NOT NULL DEFAULT '1900-01-01 00:00:00',
  logout DATETIME(3) NOT NULL DEFAULT '1900-01-01 00:00:00'
);

-- A user may be given no password (UserDetails leaves it null).
ALTER TABLE `Character` MODIFY Password NVARCHAR(50) NULL;

CREATE TABLE IF NOT EXISTS Radios (
  ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  RadioName NVARCHAR(100) NOT NULL
);
-- How a radio is recorded (RadiosService): RecordFormat 0 wave, 1 MP3; the MP3 columns hold its
-- Mp3Settings (Bitrate in kbps, EncodeQuality as DaldaRa's Mp3EncodeQuality).
ALTER TABLE Radios
  ADD COLUMN IF NOT EXISTS RecordFormat INT NOT NULL DEFAULT 0,
  ADD COLUMN IF NOT EXISTS Stereo TINYINT(1) NOT NULL DEFAULT 0,
  ADD COLUMN IF NOT EXISTS Mp3Bitrate INT NOT NULL DEFAULT 128,
  ADD COLUMN IF NOT EXISTS Mp3EncodeQuality INT NOT NULL DEFAULT 0,
  ADD COLUMN IF NOT EXISTS Mp3VoiceEncodeMode TINYINT(1) NOT NULL DEFAULT 0;

CREATE TABLE IF NOT EXISTS UserRadios (
  UserID BIGINT NOT NULL,
  RadioID INT NOT NULL,
  PRIMARY KEY (UserID, RadioID)
);

CREATE TABLE IF NOT EXISTS WitnessSchedules (
  ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  RadioID INT NOT NULL,
  Title NVARCHAR(255) NULL,
  StartDate DATETIME(3) NOT NULL,
  EndDate DATETIME(3) NOT NULL,
  OriginalProgramID BIGINT NOT NULL DEFAULT 0,
  ExportMP3 TINYINT(1) NULL DEFAULT 0,
  ExportWav TINYINT(1) NULL DEFAULT 1,
  SampleRate INT NULL DEFAULT 48000,
  BitsPerSample INT NULL DEFAULT 24,
  Mp3Bitrate INT NULL DEFAULT 128,
  AutoExported TINYINT(1) NOT NULL DEFAULT 0,
  LastAutoExportPath NVARCHAR(1000) NULL
);

-- The default administrator (User.AdminUserName), a system user.
INSERT IGNORE INTO `Character` (ID, UserName, Password, FirstName, LastName, Sex, `Enable`, Roles)
VALUES (1, 'admin', 'admin', 'Administrator', '', 0, 1, 0x4000000000000000);
