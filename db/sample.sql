-- Sample data. Dates are counted back from the day the data is loaded, so the site always has
-- recent NAVs and transactions; a NAV depends only on its fund and calendar date.
-- Sign-in: login name sharma, password Sharma@123 (stored with the site's password cipher).

USE mfclient;

INSERT INTO mfwe.CustMast (SubDomainName, CustomerDatabase, CustomerName, Address1, Address2, Telephone, WebAddress) VALUES
('localhost', 'mfclient', 'Sunshine Investments', '12 MG Road, Bengaluru 560001', 'Karnataka, India', 'Phone:080-25550101,Fax:080-25550102', 'www.sunshine-investments.example'),
('demo', 'mfclient', 'Demo Distributor', '1 Demo Street, Mumbai 400001', 'Maharashtra, India', 'Phone:022-24440000,Fax:022-24440001', 'www.demo-distributor.example');

INSERT INTO mfwe.CompPeri (LookupID, LookupDescription, Sequence) VALUES
('W~1', '1 Week', 1), ('M~1', '1 Month', 2), ('M~3', '3 Months', 3), ('M~6', '6 Months', 4),
('Y~1', '1 Year', 5), ('Y~3', '3 Years', 6), ('Y~5', '5 Years', 7), ('I~0', 'Since Inception', 8);

-- The financial years (April to March) from six years back to the current one.
INSERT INTO mfwe.FinaYear (FinancialYear, StartDate, EndDate)
WITH RECURSIVE y (s) AS (
  SELECT YEAR(CURDATE() - INTERVAL 3 MONTH) UNION ALL SELECT s - 1 FROM y WHERE s > YEAR(CURDATE() - INTERVAL 3 MONTH) - 6)
SELECT CONCAT(s, '-', s + 1), MAKEDATE(s, 1) + INTERVAL 3 MONTH, MAKEDATE(s + 1, 1) + INTERVAL 3 MONTH - INTERVAL 1 DAY FROM y;

INSERT INTO mfclient.GrouMast (GrouID, GrouCode, GrouName, LoginName, Password, DefaView) VALUES
(1, 'G0001', 'Sharma Family', 'sharma', '68i4/1evYK9sDpGdlc384Q==', 0),
(2, 'G0002', 'Mehta Family', 'mehta', 'FVGavhJxCVZEuLcQh+aQLQ==', 0);

INSERT INTO mfclient.MembMast VALUES
(101, 1, 1, 'Mr.', 'Rajesh Sharma', 'Rajesh Kumar Sharma', '1968-04-12', 'ABCPS1234K', '9845000101', '9845000111', 'rajesh.sharma@example.com', 'rajesh@sharma-family.example', '080-23330101', '45 Residency Road, Bengaluru 560025', '2015-03-10 10:00:00'),
(102, 1, 2, 'Mrs.', 'Sunita Sharma', 'Sunita Rajesh Sharma', '1971-09-23', 'ABCPS5678L', '9845000102', NULL, 'sunita.sharma@example.com', 'sunita@sharma-family.example', '080-23330101', '45 Residency Road, Bengaluru 560025', '2015-03-10 10:05:00'),
(103, 1, 3, 'Mr.', 'Arjun Sharma', 'Arjun Rajesh Sharma', '1996-01-30', 'ABCPS9012M', '9845000103', NULL, 'arjun.sharma@example.com', 'arjun@sharma-family.example', NULL, '45 Residency Road, Bengaluru 560025', '2018-06-01 09:30:00'),
(201, 2, 1, 'Mr.', 'Vikram Mehta', 'Vikram Anil Mehta', '1980-07-15', 'BCDPM3456N', '9820000201', NULL, 'vikram.mehta@example.com', 'vikram@mehta.example', '022-26660201', '8 Marine Drive, Mumbai 400002', '2019-02-01 11:00:00');

INSERT INTO mfclient.RegiMast VALUES
(1, 'Nova Registry', 'Nova Registry Services Pvt Ltd', 'Plot 31, Financial District', 'Hyderabad 500032', 'Telangana', '040-67160000', 'service@novaregistry.example'),
(2, 'Delta Fund Services', 'Delta Fund Services Ltd', '158 Rayala Towers', 'Anna Salai, Chennai 600002', 'Tamil Nadu', '044-28430000', 'investor@deltafunds.example');

INSERT INTO mfclient.AMCMast VALUES
(1, 'Sunrise MF', 'Sunrise Mutual Fund', 'Sunrise House, 20 Nariman Point', 'Mumbai 400021', 'Maharashtra', '022-66300000', '022-66300001', 'care@sunrisemf.example', 'www.sunrisemf.example', 1),
(2, 'Harbour MF', 'Harbour Mutual Fund', 'Harbour Centre, 5 Park Street', 'Kolkata 700016', 'West Bengal', '033-44010000', '033-44010001', 'service@harbourmf.example', 'www.harbourmf.example', 2);

INSERT INTO mfclient.FundCate VALUES (1, 'Equity'), (2, 'Debt'), (3, 'Balanced'), (4, 'Other');
INSERT INTO mfclient.FundSubCate VALUES
(1, 1, 'Large Cap'), (2, 1, 'Mid Cap'), (3, 1, 'Small Cap'), (4, 1, 'ELSS'),
(5, 2, 'Liquid'), (6, 2, 'Income'), (7, 2, 'Gilt'),
(8, 3, 'Equity Oriented'), (9, 3, 'Debt Oriented'),
(10, 4, 'Other');

INSERT INTO mfclient.BencMast VALUES
(1, 'BM 50', 'Broad Market 50 Index'), (2, 'Midcap 150', 'Midcap 150 Index'),
(3, 'Bond Index', 'Composite Bond Index'), (4, 'Liquid Index', 'Liquid Fund Index'),
(5, 'Hybrid 65:35', 'Hybrid 65:35 Index');

INSERT INTO mfclient.FundMast VALUES
(1, 1, 'Sunrise Bluechip-G', 'Sunrise Bluechip Fund - Growth', 1, 'Open Ended', 'Growth', 'Retail', '2008-01-07', '2008-02-04', '2008-02-18', 5000, 'Anita Rao', 'Nil', '1% if redeemed within 1 year', 'Long-term capital growth from a portfolio of large companies.', 1),
(2, 2, 'Harbour Emerging Equity-G', 'Harbour Emerging Equity Fund - Growth', 2, 'Open Ended', 'Growth', 'Retail', NULL, NULL, NULL, 5000, 'Suresh Iyer', 'Nil', '1% if redeemed within 1 year', 'Capital growth from mid-sized companies with room to grow.', 2),
(3, 1, 'Sunrise Tax Saver-D', 'Sunrise Tax Saver Fund - Dividend', 4, 'Open Ended', 'Dividend', 'Retail', '2009-03-02', '2009-03-30', '2009-04-06', 500, 'Anita Rao', 'Nil', 'Nil (3 year lock-in)', 'Tax saving with long-term growth from a diversified equity portfolio.', 1),
(4, 2, 'Harbour Income-G', 'Harbour Income Fund - Growth', 6, 'Open Ended', 'Growth', 'Retail', '2010-06-01', '2010-06-15', '2010-06-22', 10000, 'Meera Nair', 'Nil', '0.5% if redeemed within 6 months', 'Regular income from a portfolio of bonds and money market papers.', 3),
(5, 1, 'Sunrise Liquid-G', 'Sunrise Liquid Fund - Growth', 5, 'Open Ended', 'Growth', 'Institutional', '2007-08-01', '2007-08-03', '2007-08-06', 1000, 'Karan Shah', 'Nil', 'Nil', 'Liquidity and returns from money market papers of short maturity.', 4),
(6, 2, 'Harbour Balanced Adv-D', 'Harbour Balanced Advantage Fund - Dividend', 8, 'Open Ended', 'Dividend', 'Retail', '2012-09-03', '2012-09-28', '2012-10-08', 5000, 'Suresh Iyer', 'Nil', '1% if redeemed within 1 year', 'Growth and income from a mix of equity and debt.', 5);

-- The mid-cap fund started four years before the data's load date.
UPDATE mfclient.FundMast SET OpenDate = CURDATE() - INTERVAL 4 YEAR - INTERVAL 40 DAY,
  CloseDate = CURDATE() - INTERVAL 4 YEAR - INTERVAL 10 DAY, InceptionDate = CURDATE() - INTERVAL 4 YEAR WHERE FundID = 2;

-- NAVs on weekdays from each fund's inception date up to the day before the load date:
-- a yearly growth g with a wave of amplitude a around it.
CREATE TEMPORARY TABLE mfclient.Curve (ID INT, Base DOUBLE, G DOUBLE, A DOUBLE, P DOUBLE, Ph DOUBLE);
INSERT INTO mfclient.Curve VALUES
(1, 40, 0.12, 0.06, 45, 0.3), (2, 25, 0.15, 0.09, 38, 1.1),
(3, 30, 0.08, 0.07, 52, 2.0), (4, 18, 0.07, 0.01, 60, 0.7),
(5, 1500, 0.055, 0.0005, 30, 0.0), (6, 20, 0.09, 0.04, 41, 1.7);
INSERT INTO mfclient.NAVHist (FundID, NAVDate, NAV)
WITH d (dt) AS (SELECT CURDATE() - INTERVAL seq DAY FROM seq_1_to_30000 WHERE seq <= DATEDIFF(CURDATE(), (SELECT MIN(InceptionDate) FROM mfclient.FundMast)))
SELECT c.ID, d.dt, ROUND(c.Base * POW(1 + c.G, DATEDIFF(d.dt, '2015-01-01') / 365) * (1 + c.A * SIN(DATEDIFF(d.dt, '2015-01-01') / c.P + c.Ph)), 4)
FROM d JOIN mfclient.Curve c JOIN mfclient.FundMast f ON f.FundID = c.ID AND d.dt >= f.InceptionDate WHERE DAYOFWEEK(d.dt) NOT IN (1, 7);

DELETE FROM mfclient.Curve;
INSERT INTO mfclient.Curve VALUES
(1, 8000, 0.11, 0.07, 44, 0.2), (2, 9000, 0.14, 0.1, 37, 1.0), (3, 1800, 0.065, 0.008, 58, 0.5),
(4, 3000, 0.055, 0.0004, 31, 0.0), (5, 10000, 0.095, 0.045, 40, 1.5);
INSERT INTO mfclient.BencValu (BencID, ValuDate, BencValu)
SELECT c.ID, n.NAVDate, ROUND(c.Base * POW(1 + c.G, DATEDIFF(n.NAVDate, '2015-01-01') / 365) * (1 + c.A * SIN(DATEDIFF(n.NAVDate, '2015-01-01') / c.P + c.Ph)), 4)
FROM (SELECT DISTINCT NAVDate FROM mfclient.NAVHist) n CROSS JOIN mfclient.Curve c;
DROP TEMPORARY TABLE mfclient.Curve;

-- A date n days before the load date, moved back to the NAV day on or before it.
CREATE FUNCTION mfclient.NAVDay (n INT) RETURNS DATE READS SQL DATA
  RETURN (SELECT MAX(NAVDate) FROM mfclient.NAVHist WHERE FundID = 1 AND NAVDate <= CURDATE() - INTERVAL n DAY);
CREATE FUNCTION mfclient.NAVOn (f INT, d DATE) RETURNS DECIMAL(18,4) READS SQL DATA
  RETURN (SELECT NAV FROM mfclient.NAVHist WHERE FundID = f AND NAVDate <= d ORDER BY NAVDate DESC LIMIT 1);

INSERT INTO mfclient.DiviMast
SELECT 3, mfclient.NAVDay(30 + 182 * k), 12.5, 1.25 FROM (SELECT 0 k UNION SELECT 1 UNION SELECT 2 UNION SELECT 3 UNION SELECT 4 UNION SELECT 5 UNION SELECT 6 UNION SELECT 7) s
UNION ALL
SELECT 6, mfclient.NAVDay(45 + 91 * k), 2.5, 0.25 FROM (SELECT 0 k UNION SELECT 1 UNION SELECT 2 UNION SELECT 3 UNION SELECT 4 UNION SELECT 5) s;
INSERT INTO mfclient.BonuMast VALUES (2, mfclient.NAVDay(1380), 1, 10);

INSERT INTO mfclient.InduSect VALUES
(1, 'Banking'), (2, 'Information Technology'), (3, 'Energy'), (4, 'FMCG'), (5, 'Pharma'),
(6, 'Automobile'), (7, 'Sovereign'), (8, 'Corporate Debt'), (9, 'Money Market');
INSERT INTO mfclient.CompMast VALUES
(1, 'Prime Bank', 'Prime Bank Ltd', 1), (2, 'Western Bank', 'Western Bank Ltd', 1),
(3, 'Infoway Tech', 'Infoway Technologies Ltd', 2), (4, 'Codeline', 'Codeline Systems Ltd', 2),
(5, 'Bharat Power', 'Bharat Power Corporation Ltd', 3), (6, 'Fresh Foods', 'Fresh Foods Ltd', 4),
(7, 'Cure Pharma', 'Cure Pharma Ltd', 5), (8, 'Speed Motors', 'Speed Motors Ltd', 6),
(9, 'GOI 7.26% 2033', 'Government of India 7.26% 2033', 7), (10, 'NHF NCD 2028', 'National Housing Finance NCD 2028', 8),
(11, '91 Day T-Bill', 'Government of India 91 Day Treasury Bill', 9), (12, 'Prime Bank CD', 'Prime Bank Certificate of Deposit', 9);

-- Each fund's portfolio at the end of last month (market values in lakh).
INSERT INTO mfclient.FundHold (FundID, CompID, AsOnDate, MarkValu, PercHold)
SELECT h.FundID, h.CompID, LAST_DAY(CURDATE() - INTERVAL 1 MONTH), h.PercHold * h.Aum / 100, h.PercHold FROM (
  SELECT 1 FundID, 1 CompID, 9.5 PercHold, 50000 Aum UNION ALL SELECT 1, 3, 8.2, 50000 UNION ALL SELECT 1, 5, 7.1, 50000
  UNION ALL SELECT 1, 6, 6.4, 50000 UNION ALL SELECT 1, 2, 5.9, 50000 UNION ALL SELECT 1, 7, 4.3, 50000
  UNION ALL SELECT 2, 4, 7.8, 12000 UNION ALL SELECT 2, 8, 6.9, 12000 UNION ALL SELECT 2, 7, 6.1, 12000 UNION ALL SELECT 2, 2, 5.2, 12000
  UNION ALL SELECT 3, 1, 8.8, 8000 UNION ALL SELECT 3, 4, 7.5, 8000 UNION ALL SELECT 3, 6, 6.6, 8000 UNION ALL SELECT 3, 8, 5.4, 8000
  UNION ALL SELECT 4, 9, 38.5, 6000 UNION ALL SELECT 4, 10, 32.0, 6000 UNION ALL SELECT 4, 12, 14.5, 6000
  UNION ALL SELECT 5, 11, 52.0, 20000 UNION ALL SELECT 5, 12, 41.0, 20000
  UNION ALL SELECT 6, 1, 12.0, 9000 UNION ALL SELECT 6, 3, 10.5, 9000 UNION ALL SELECT 6, 5, 8.0, 9000
  UNION ALL SELECT 6, 9, 20.0, 9000 UNION ALL SELECT 6, 10, 12.5, 9000) h;

INSERT INTO mfclient.FoliMast VALUES
(1001, '1234567/89', 101, 1), (1002, 'ST-44556', 101, 3), (1003, 'LQ-77001', 101, 5),
(1004, '9988776/12', 102, 2), (1005, 'BA-30021', 102, 6),
(1006, 'IN-55443', 103, 4), (1007, '1234999/01', 103, 1),
(2001, '5566778/90', 201, 2);

INSERT INTO mfclient.TranType VALUES
('PUR', 'Purchase', 1), ('ADD', 'Additional Purchase', 1), ('SIP', 'SIP', 1),
('RED', 'Redemption', -1), ('SWP', 'SWP', -1), ('SWI', 'Switch In', 1), ('SWO', 'Switch Out', -1),
('DVP', 'Dividend Paid', 0), ('DVR', 'Dividend Reinvestment', 1),
('ADI', 'Adjustment In', 1), ('ADO', 'Adjustment Out', -1);

-- Transactions by amount, n days back: the units follow from the NAV of that day.
CREATE TEMPORARY TABLE mfclient.Tx (FoliID INT, N INT, TranType CHAR(3), Amount DECIMAL(18,2));
INSERT INTO mfclient.Tx VALUES
(1001, 1800, 'PUR', 100000), (1001, 1200, 'ADD', 50000),
(1002, 1400, 'PUR', 50000),
(1003, 400, 'PUR', 300000), (1003, 300, 'ADO', 1000), (1003, 20, 'RED', 100000),
(1004, 1300, 'PUR', 75000), (1004, 900, 'ADI', 2000),
(1005, 300, 'PUR', 120000),
(1006, 1500, 'PUR', 200000), (1006, 800, 'SWO', 50000), (1006, 100, 'RED', 40000),
(1007, 800, 'SWI', 50000),
(2001, 1000, 'PUR', 60000);
INSERT INTO mfclient.Tx SELECT 1001, 700 - 30 * k, 'SIP', 5000 FROM (SELECT seq k FROM seq_0_to_11) s;
INSERT INTO mfclient.Tx SELECT 1004, 600 - 30 * k, 'SIP', 3000 FROM (SELECT seq k FROM seq_0_to_19) s;
INSERT INTO mfclient.Tx SELECT 1005, 200 - 30 * k, 'SWP', 5000 FROM (SELECT seq k FROM seq_0_to_6) s;
INSERT INTO mfclient.Tx SELECT 1007, 95 - 30 * k, 'SIP', 2000 FROM (SELECT seq k FROM seq_0_to_3) s;
INSERT INTO mfclient.TranDeta (FoliID, TranDate, TranType, Amount, Units, TradPric, STT)
SELECT t.FoliID, mfclient.NAVDay(t.N), t.TranType, t.Amount,
  ROUND(t.Amount / mfclient.NAVOn(f.FundID, mfclient.NAVDay(t.N)), 4), mfclient.NAVOn(f.FundID, mfclient.NAVDay(t.N)),
  CASE WHEN t.TranType IN ('RED', 'SWP') AND f.FundID IN (1, 2, 3, 6) THEN ROUND(t.Amount * 0.001, 2) ELSE 0 END
FROM mfclient.Tx t JOIN mfclient.FoliMast f ON f.FoliID = t.FoliID ORDER BY mfclient.NAVDay(t.N), t.FoliID;
DROP TEMPORARY TABLE mfclient.Tx;

-- A redemption of 1.2 times the first purchase's units, so it sells from two purchases.
INSERT INTO mfclient.TranDeta (FoliID, TranDate, TranType, Amount, Units, TradPric, STT)
SELECT 1001, mfclient.NAVDay(500), 'RED', ROUND(Units * 1.2 * mfclient.NAVOn(1, mfclient.NAVDay(500)), 2), ROUND(Units * 1.2, 4),
  mfclient.NAVOn(1, mfclient.NAVDay(500)), ROUND(Units * 1.2 * mfclient.NAVOn(1, mfclient.NAVDay(500)) * 0.001, 2)
FROM mfclient.TranDeta WHERE FoliID = 1001 AND TranType = 'PUR';

-- Dividends on the record dates the folio held units at: paid out on 1002, reinvested on 1005.
-- One statement a record date, oldest first, so a reinvestment counts in the later ones.
DELIMITER //
CREATE PROCEDURE mfclient.PayDividends ()
BEGIN
  DECLARE done INT DEFAULT 0;
  DECLARE fid, fund INT;
  DECLARE rd DATE;
  DECLARE amou DECIMAL(18,4);
  DECLARE c CURSOR FOR SELECT f.FoliID, f.FundID, d.RecoDate, d.DiviAmou FROM mfclient.DiviMast d
    JOIN mfclient.FoliMast f ON f.FundID = d.FundID WHERE f.FoliID IN (1002, 1005) ORDER BY d.RecoDate;
  DECLARE CONTINUE HANDLER FOR NOT FOUND SET done = 1;
  OPEN c;
  l: LOOP
    FETCH c INTO fid, fund, rd, amou;
    IF done THEN LEAVE l; END IF;
    INSERT INTO mfclient.TranDeta (FoliID, TranDate, TranType, Amount, Units, TradPric, STT)
    SELECT fid, rd, IF(fid = 1002, 'DVP', 'DVR'), ROUND(SUM(t.Units * y.UnitSign) * amou, 2),
      IF(fid = 1002, 0, ROUND(SUM(t.Units * y.UnitSign) * amou / mfclient.NAVOn(fund, rd), 4)), mfclient.NAVOn(fund, rd), 0
    FROM mfclient.TranDeta t JOIN mfclient.TranType y ON y.TranType = t.TranType
    WHERE t.FoliID = fid AND t.TranDate < rd HAVING SUM(t.Units * y.UnitSign) > 0;
  END LOOP;
  CLOSE c;
END //
DELIMITER ;
CALL mfclient.PayDividends();
DROP PROCEDURE mfclient.PayDividends;
DROP FUNCTION mfclient.NAVDay;
DROP FUNCTION mfclient.NAVOn;
