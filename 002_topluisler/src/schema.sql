-- The tables that toplu_isler reads and writes, with just the columns its code uses, and the
-- rows that it needs to start. tumchesap is created by the program itself.
SET NAMES utf8mb4;

-- Case cards. aAdi carries the office code right-aligned in the 5 characters before 141;
-- ATARIHLER carries the packed closing date at 45 to 47; c is the follow-up date; CONTROL1 is the
-- 1-based case status code.
CREATE TABLE icratakip (
  KARTNO int NOT NULL PRIMARY KEY,
  aAdi varchar(150) DEFAULT NULL,
  bAdi varchar(100) DEFAULT NULL,
  b2Adi varchar(100) DEFAULT NULL,
  c date DEFAULT NULL,
  ATARIHLER varchar(50) DEFAULT NULL,
  CONTROL1 int DEFAULT NULL,
  icraDaire varchar(30) DEFAULT NULL,
  idosyano varchar(20) DEFAULT NULL
) ENGINE=MyISAM DEFAULT CHARSET=latin5;

-- Expenses; RESIM holds the Kapanış Tarihi / Ödeme Tarihi choice, KOD the expense type's Id.
CREATE TABLE masraf (
  aicraId int DEFAULT NULL,
  KARTNO int DEFAULT NULL,
  KOD int DEFAULT NULL,
  miktar decimal(18,2) DEFAULT NULL,
  tarih date DEFAULT NULL,
  aciklama varchar(100) DEFAULT NULL,
  masrafkimden varchar(50) DEFAULT NULL,
  RESIM int DEFAULT NULL,
  RESMI int DEFAULT NULL
) ENGINE=MyISAM DEFAULT CHARSET=latin5;

-- Enforcement offices.
CREATE TABLE daireler (
  icraId int NOT NULL PRIMARY KEY,
  icAdi varchar(30) DEFAULT NULL
) ENGINE=MyISAM DEFAULT CHARSET=latin5;

-- Lookup lists: RESIM=202 holds the comma-separated case statuses, RESIM=204 the expense types
-- in 25-character slots, at least 2475 characters.
CREATE TABLE gelirgider (
  RESIM int DEFAULT NULL,
  DURUM text
) ENGINE=MyISAM DEFAULT CHARSET=latin5;

INSERT INTO gelirgider (RESIM, DURUM) VALUES
  (202, 'Derdest,Hitam,Aciz,Takipsiz,Feragat'),
  (204, RPAD(CONCAT(RPAD('Başvurma Harcı', 25, ' '), RPAD('Peşin Harç', 25, ' '),
    RPAD('Tebligat Gideri', 25, ' '), RPAD('Vekalet Pulu', 25, ' '), RPAD('Haciz Yolluğu', 25, ' '),
    RPAD('Posta Gideri', 25, ' '), RPAD('İlan Gideri', 25, ' '), RPAD('Bilirkişi Ücreti', 25, ' ')),
    2475, ' '));

INSERT INTO daireler (icraId, icAdi) VALUES
  (1, 'İstanbul 1. İcra Dairesi'),
  (2, 'Ankara 3. İcra Dairesi'),
  (3, 'İzmir 2. İcra Dairesi');

INSERT INTO icratakip (KARTNO, aAdi, bAdi, b2Adi, c, ATARIHLER, CONTROL1, icraDaire, idosyano) VALUES
  (1, CONCAT(RPAD('Örnek Bankası A.Ş.', 136, ' '), LPAD('1', 5, ' ')), 'Ahmet Yılmaz', '',
    '2024-01-15', CONCAT(REPEAT(' ', 45), ')fh  '), 1, 'İstanbul 1. İcra Dairesi', '2024/101'),
  (2, CONCAT(RPAD('Örnek Bankası A.Ş.', 136, ' '), LPAD('2', 5, ' ')), 'Ayşe Demir', 'Mehmet Demir',
    '2024-02-20', REPEAT(' ', 50), 2, 'Ankara 3. İcra Dairesi', '2024/202'),
  (3, CONCAT(RPAD('Deneme Ltd. Şti.', 136, ' '), LPAD('0', 5, ' ')), 'Can Öztürk', '',
    NULL, REPEAT(' ', 50), NULL, '', '');

INSERT INTO masraf (aicraId, KARTNO, KOD, miktar, tarih, aciklama, masrafkimden, RESIM, RESMI) VALUES
  (1, 1, 1, 150.00, '2024-01-16', 'Başvurma harcı', 'Alacaklı', 0, 1),
  (1, 1, 3, 45.50, '2024-01-20', 'Tebligat', 'Alacaklı', 0, 0);
