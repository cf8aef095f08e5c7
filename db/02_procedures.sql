-- Stored procedures of the tour-guide back end (MariaDB 10.11); parameters named as src/ sends them, less the @.

DELIMITER //

CREATE PROCEDURE cSP_App_download(IN `type` VARCHAR(100))
BEGIN
  SELECT d.bd_cName AS myname
  FROM tm_BasicData d JOIN tm_BasicLoad l ON l.bL_iKey = d.bL_iKey
  WHERE l.bL_cTable_ch = `type`
  ORDER BY d.bd_cName;
END //

-- Guide lookups: a group's rows are the guide's only when gp.gp_cGuide is that guide

CREATE PROCEDURE cSP_App_GuideJS_getGroupNo(IN p_cID VARCHAR(50))
BEGIN
  SELECT g.gp_cNo FROM gp g WHERE g.gp_cGuide = p_cID ORDER BY g.gp_cNo;
END //

CREATE PROCEDURE cSP_App_GuideJS_getBzNo(IN groupno VARCHAR(50), IN personid VARCHAR(50))
BEGIN
  SELECT b.bz_iNo FROM bz b
  WHERE b.gp_cNo = groupno AND b.bz_cPersonID = personid
  ORDER BY b.bz_iNo;
END //

CREATE PROCEDURE cSP_App_GuideJS_getSpot(IN groupno VARCHAR(50), IN cguide VARCHAR(50), IN iSelf INT)
BEGIN
  SELECT s.gst_cSpot
  FROM gst s JOIN gp g ON g.gp_cNo = s.gp_cNo
  WHERE s.gp_cNo = groupno AND g.gp_cGuide = cguide AND s.gst_bSelf = iSelf
  ORDER BY s.gst_cSpot;
END //

CREATE PROCEDURE csp_app_bz_spot_price(IN cGuide VARCHAR(50), IN cgpNo VARCHAR(50), IN cspot VARCHAR(100))
BEGIN
  SELECT CAST(IFNULL(SUM(c.gs_iPersons_L), 0) AS DECIMAL(18,4)) AS gs_iPersons_L,
         CAST(IFNULL(SUM(c.gs_iPersons_D), 0) AS DECIMAL(18,4)) AS gs_iPersons_D,
         CAST(IFNULL(SUM(c.gs_iPersons_X), 0) AS DECIMAL(18,4)) AS gs_iPersons_X,
         s.gst_mPrice
  FROM gst s
  JOIN gp g ON g.gp_cNo = s.gp_cNo
  LEFT JOIN gs c ON c.gp_cNo = s.gp_cNo
  WHERE s.gp_cNo = cgpNo AND g.gp_cGuide = cGuide AND s.gst_cSpot = cspot
  GROUP BY s.gp_cNo, s.gst_cSpot, s.gst_mPrice;
END //

CREATE PROCEDURE csp_app_bz_spot_zbdj(IN cgpNo VARCHAR(50), IN cguide VARCHAR(50))
BEGIN
  SELECT z.gpzbs_cspot
  FROM gpzbs z JOIN gp g ON g.gp_cNo = z.gp_cNo
  WHERE z.gp_cNo = cgpNo AND g.gp_cGuide = cguide
  ORDER BY z.gpzbs_cspot;
END //

CREATE PROCEDURE csp_app_bz_enter_zbdj(IN cgpNo VARCHAR(50), IN cguide VARCHAR(50))
BEGIN
  SELECT z.gpzb_center
  FROM gpzb z JOIN gp g ON g.gp_cNo = z.gp_cNo
  WHERE z.gp_cNo = cgpNo AND g.gp_cGuide = cguide
  ORDER BY z.gpzb_center;
END //

CREATE PROCEDURE csp_app_bz_data_zbdj(IN cguide VARCHAR(50), IN cgpNo VARCHAR(50), IN cEnter VARCHAR(100))
BEGIN
  SELECT z.gpzb_mMoney_f, z.gpzb_mMoney_c, z.gpzb_mCar, z.gpzb_mPrice_svr, z.gpzb_mPerson, z.gpzb_mMoney
  FROM gpzb z JOIN gp g ON g.gp_cNo = z.gp_cNo
  WHERE z.gp_cNo = cgpNo AND g.gp_cGuide = cguide AND z.gpzb_center = cEnter;
END //

CREATE PROCEDURE cSP_APP_BZ_hotel(IN cgpNo VARCHAR(50), IN cguide VARCHAR(50))
BEGIN
  SELECT r.gprp_chotel
  FROM gprp r JOIN gp g ON g.gp_cNo = r.gp_cNo
  WHERE r.gp_cNo = cgpNo AND g.gp_cGuide = cguide
  ORDER BY r.gprp_chotel;
END //

CREATE PROCEDURE cSP_Cx_BZ_hotel(IN cguide VARCHAR(50), IN cgpNo VARCHAR(50), IN cHotel VARCHAR(100))
BEGIN
  SELECT r.gprp_bZC, r.bz_ir, r.bz_mPrice, r.sr_ir, r.sr_mPrice, r.dj_ir, r.dj_mPrice, r.qp_ir, r.qp_mPrice
  FROM gprp r JOIN gp g ON g.gp_cNo = r.gp_cNo
  WHERE r.gp_cNo = cgpNo AND g.gp_cGuide = cguide AND r.gprp_chotel = cHotel;
END //

-- "key-name", the form SaveGuideJS_JD (kr) and SaveGuideJS_dsdt (xm) split
CREATE PROCEDURE cSp_cx_bz_jd_guest(IN cgpNo VARCHAR(50), IN cGuide VARCHAR(50))
BEGIN
  SELECT CONCAT(c.gs_iKey, '-', c.gs_cName) AS gs_cName
  FROM gs c JOIN gp g ON g.gp_cNo = c.gp_cNo
  WHERE c.gp_cNo = cgpNo AND g.gp_cGuide = cGuide
  ORDER BY c.gs_iKey;
END //

CREATE PROCEDURE cSp_App_objName()
BEGIN
  SELECT d.dic_cName FROM dic d ORDER BY d.dic_cName;
END //

CREATE PROCEDURE csp_app_bz_objName(IN cKey VARCHAR(100), IN cgpNo VARCHAR(50), IN cGuide VARCHAR(50))
BEGIN
  SELECT l.lst_cName
  FROM lst l JOIN gp g ON g.gp_cNo = l.gp_cNo
  WHERE l.gp_cNo = cgpNo AND g.gp_cGuide = cGuide AND l.dic_cName = cKey
  ORDER BY l.lst_cName;
END //

-- gpc_cEnter empty or NULL: every car of the group
CREATE PROCEDURE csp_cx_bz_car(IN cguide VARCHAR(50), IN cgpNo VARCHAR(50), IN gpc_cEnter VARCHAR(100))
BEGIN
  SELECT c.gpc_cEnter, c.gpcr_cDriver, c.gpcr_cTel, c.gpcr_cCarNo, c.gpcr_cCarType, c.gpcr_ir,
         c.gpc_cUseType, c.gpc_mPrice, g.gp_dBegin, g.gp_dEnd, c.gpc_mPrice_xj
  FROM gpc c JOIN gp g ON g.gp_cNo = c.gp_cNo
  WHERE c.gp_cNo = cgpNo AND g.gp_cGuide = cguide
    AND (IFNULL(gpc_cEnter, '') = '' OR c.gpc_cEnter = gpc_cEnter)
  ORDER BY c.gpc_cEnter, c.gpcr_cCarNo;
END //

-- Settlement saves. bz_sheet checks the group and turns iBz into the sheet the line goes on:
-- 0 is the person's sheet for the group, added when there is none.
CREATE PROCEDURE bz_sheet(INOUT iBz INT, IN cgpNo VARCHAR(50), IN personid VARCHAR(50), IN cGuide VARCHAR(100),
                          OUT cResult VARCHAR(500))
BEGIN
  SET cResult = NULL;
  IF NOT EXISTS (SELECT 1 FROM gp WHERE gp_cNo = cgpNo) THEN
    SET cResult = '团号不存在';
  ELSEIF IFNULL(iBz, 0) = 0 THEN
    SET iBz = (SELECT MIN(bz_iNo) FROM bz WHERE gp_cNo = cgpNo AND bz_cPersonID = personid);
    IF iBz IS NULL THEN
      INSERT INTO bz (gp_cNo, bz_cPersonID, bz_cGuide) VALUES (cgpNo, personid, cGuide);
      SET iBz = LAST_INSERT_ID();
    END IF;
  END IF;
  IF cResult IS NULL THEN
    UPDATE bz SET bz_cGuide = cGuide WHERE bz_iNo = iBz;
  END IF;
END //

CREATE PROCEDURE cSP_App_GuideJS_J(OUT cResult VARCHAR(500), IN iBz INT, IN cgpNo VARCHAR(50),
  IN personid VARCHAR(50), IN cGuide VARCHAR(100), IN jd VARCHAR(100),
  IN crsl DECIMAL(18,4), IN crjg DECIMAL(18,4), IN etsl DECIMAL(18,4), IN etjg DECIMAL(18,4),
  IN lrsl DECIMAL(18,4), IN lrjg DECIMAL(18,4),
  IN zjmoney DECIMAL(18,4), IN xsmoney DECIMAL(18,4), IN qdmoney DECIMAL(18,4), IN xfmoney DECIMAL(18,4),
  IN qdh VARCHAR(500), IN filePath VARCHAR(500), IN guid VARCHAR(100))
BEGIN
  CALL bz_sheet(iBz, cgpNo, personid, cGuide, cResult);
  IF cResult IS NULL THEN
    INSERT INTO bz_j (bz_iNo, jd, crsl, crjg, etsl, etjg, lrsl, lrjg, zjmoney, xsmoney, qdmoney, xfmoney, qdh, filePath, guid)
    VALUES (iBz, jd, crsl, crjg, etsl, etjg, lrsl, lrjg, zjmoney, xsmoney, qdmoney, xfmoney, qdh, filePath, guid);
  END IF;
END //

CREATE PROCEDURE cSP_App_GuideJS_F(OUT cResult VARCHAR(500), IN iBz INT, IN cgpNo VARCHAR(50),
  IN personid VARCHAR(50), IN cGuide VARCHAR(100), IN hotel VARCHAR(100),
  IN bzsl DECIMAL(18,4), IN bzjg DECIMAL(18,4), IN srsl DECIMAL(18,4), IN srjg DECIMAL(18,4),
  IN djsl DECIMAL(18,4), IN djjg DECIMAL(18,4), IN qpsl DECIMAL(18,4), IN qpjg DECIMAL(18,4),
  IN jcsl DECIMAL(18,4), IN jcjg DECIMAL(18,4), IN mfsl DECIMAL(18,4), IN mfjg DECIMAL(18,4),
  IN hz BOOLEAN,
  IN zjmoney DECIMAL(18,4), IN xsmoney DECIMAL(18,4), IN qdmoney DECIMAL(18,4), IN xfmoney DECIMAL(18,4),
  IN qdh VARCHAR(500), IN filePath VARCHAR(500), IN guid VARCHAR(100))
BEGIN
  CALL bz_sheet(iBz, cgpNo, personid, cGuide, cResult);
  IF cResult IS NULL THEN
    INSERT INTO bz_f (bz_iNo, hotel, bzsl, bzjg, srsl, srjg, djsl, djjg, qpsl, qpjg, jcsl, jcjg, mfsl, mfjg, hz,
                      zjmoney, xsmoney, qdmoney, xfmoney, qdh, filePath, guid)
    VALUES (iBz, hotel, bzsl, bzjg, srsl, srjg, djsl, djjg, qpsl, qpjg, jcsl, jcjg, mfsl, mfjg, hz,
            zjmoney, xsmoney, qdmoney, xfmoney, qdh, filePath, guid);
  END IF;
END //

CREATE PROCEDURE cSP_App_GuideJS_C(OUT cResult VARCHAR(500), IN iBz INT, IN cgpNo VARCHAR(50),
  IN personid VARCHAR(50), IN cGuide VARCHAR(100), IN ct VARCHAR(100), IN cttype INT,
  IN crsl DECIMAL(18,4), IN crjg DECIMAL(18,4), IN etsl DECIMAL(18,4), IN etjg DECIMAL(18,4),
  IN zjmoney DECIMAL(18,4), IN qdmoney DECIMAL(18,4), IN xfmoney DECIMAL(18,4), IN xsmoney DECIMAL(18,4),
  IN qdh VARCHAR(500), IN filePath VARCHAR(500), IN guid VARCHAR(100))
BEGIN
  CALL bz_sheet(iBz, cgpNo, personid, cGuide, cResult);
  IF cResult IS NULL THEN
    INSERT INTO bz_c (bz_iNo, ct, cttype, crsl, crjg, etsl, etjg, zjmoney, qdmoney, xfmoney, xsmoney, qdh, filePath, guid)
    VALUES (iBz, ct, cttype, crsl, crjg, etsl, etjg, zjmoney, qdmoney, xfmoney, xsmoney, qdh, filePath, guid);
  END IF;
END //

CREATE PROCEDURE cSP_App_GuideJS_Car(OUT cResult VARCHAR(500), IN iBz INT, IN cgpNo VARCHAR(50),
  IN personid VARCHAR(50), IN cGuide VARCHAR(100), IN cd VARCHAR(100),
  IN sj VARCHAR(100), IN lxdh VARCHAR(50), IN cph VARCHAR(50), IN cxzs VARCHAR(100), IN ycxs VARCHAR(100),
  IN cf DECIMAL(18,4), IN qsrq VARCHAR(20), IN jsrq VARCHAR(20), IN xfmoney DECIMAL(18,4))
BEGIN
  CALL bz_sheet(iBz, cgpNo, personid, cGuide, cResult);
  IF cResult IS NULL THEN
    INSERT INTO bz_car (bz_iNo, cd, sj, lxdh, cph, cxzs, ycxs, cf, qsrq, jsrq, xfmoney)
    VALUES (iBz, cd, sj, lxdh, cph, cxzs, ycxs, cf, NULLIF(qsrq, ''), NULLIF(jsrq, ''), xfmoney);
  END IF;
END //

CREATE PROCEDURE cSP_App_GuideJS_qtzc(OUT cResult VARCHAR(500), IN iBz INT, IN cgpNo VARCHAR(50),
  IN personid VARCHAR(50), IN cGuide VARCHAR(100),
  IN lb VARCHAR(100), IN dx VARCHAR(100), IN fyzt VARCHAR(100), IN zcsm VARCHAR(500),
  IN sl DECIMAL(18,4), IN sldw VARCHAR(50), IN dj DECIMAL(18,4), IN je DECIMAL(18,4),
  IN xfmoney DECIMAL(18,4), IN qdmoney DECIMAL(18,4),
  IN qdh VARCHAR(500), IN filePath VARCHAR(500), IN guid VARCHAR(100))
BEGIN
  CALL bz_sheet(iBz, cgpNo, personid, cGuide, cResult);
  IF cResult IS NULL THEN
    INSERT INTO bz_qtzc (bz_iNo, lb, dx, fyzt, zcsm, sl, sldw, dj, je, xfmoney, qdmoney, qdh, filePath, guid)
    VALUES (iBz, lb, dx, fyzt, zcsm, sl, sldw, dj, je, xfmoney, qdmoney, qdh, filePath, guid);
  END IF;
END //

CREATE PROCEDURE cSP_App_GuideJS_zb(OUT cResult VARCHAR(500), IN iBz INT, IN cgpNo VARCHAR(50),
  IN personid VARCHAR(50), IN cGuide VARCHAR(100), IN djs VARCHAR(500),
  IN money_j DECIMAL(18,4), IN money_f DECIMAL(18,4), IN money_c DECIMAL(18,4), IN money_car DECIMAL(18,4),
  IN money_d DECIMAL(18,4), IN money_qt DECIMAL(18,4), IN money_rtf DECIMAL(18,4),
  IN hjmoney DECIMAL(18,4), IN qdmoney DECIMAL(18,4), IN xfmoney DECIMAL(18,4))
BEGIN
  CALL bz_sheet(iBz, cgpNo, personid, cGuide, cResult);
  IF cResult IS NULL THEN
    INSERT INTO bz_zb (bz_iNo, djs, money_j, money_f, money_c, money_car, money_d, money_qt, money_rtf, hjmoney, qdmoney, xfmoney)
    VALUES (iBz, djs, money_j, money_f, money_c, money_car, money_d, money_qt, money_rtf, hjmoney, qdmoney, xfmoney);
  END IF;
END //

CREATE PROCEDURE cSP_App_GuideJS_GW(OUT cResult VARCHAR(500), IN iBz INT, IN cgpNo VARCHAR(50),
  IN personid VARCHAR(50), IN cGuide VARCHAR(100), IN gwd VARCHAR(100),
  IN sl_d DECIMAL(18,4), IN sl_x DECIMAL(18,4), IN sl_l DECIMAL(18,4), IN jg DECIMAL(18,4),
  IN gwjea DECIMAL(18,4), IN gwjeb DECIMAL(18,4), IN gwjec DECIMAL(18,4),
  IN gwjed DECIMAL(18,4), IN gwjee DECIMAL(18,4), IN gwjef DECIMAL(18,4),
  IN gwjea_ratio DECIMAL(18,4), IN gwjeb_ratio DECIMAL(18,4), IN gwjec_ratio DECIMAL(18,4),
  IN gwjed_ratio DECIMAL(18,4), IN gwjee_ratio DECIMAL(18,4), IN gwjef_ratio DECIMAL(18,4),
  IN xtje DECIMAL(18,4), IN tcje DECIMAL(18,4), IN gwje DECIMAL(18,4), IN gzje DECIMAL(18,4), IN aveje DECIMAL(18,4),
  IN dytca_ratio DECIMAL(18,4), IN dytcb_ratio DECIMAL(18,4), IN dytcc_ratio DECIMAL(18,4),
  IN dytcd_ratio DECIMAL(18,4), IN dytce_ratio DECIMAL(18,4), IN dytcf_ratio DECIMAL(18,4),
  IN dytca DECIMAL(18,4), IN dytcb DECIMAL(18,4), IN dytcc DECIMAL(18,4),
  IN dytcd DECIMAL(18,4), IN dytce DECIMAL(18,4), IN dytcf DECIMAL(18,4),
  IN sjtc DECIMAL(18,4), IN pttc DECIMAL(18,4), IN gstc DECIMAL(18,4),
  IN qdh VARCHAR(500), IN filePath VARCHAR(500), IN guid VARCHAR(100))
BEGIN
  CALL bz_sheet(iBz, cgpNo, personid, cGuide, cResult);
  IF cResult IS NULL THEN
    INSERT INTO bz_gw (bz_iNo, gwd, sl_d, sl_x, sl_l, jg,
                       gwjea, gwjeb, gwjec, gwjed, gwjee, gwjef,
                       gwjea_ratio, gwjeb_ratio, gwjec_ratio, gwjed_ratio, gwjee_ratio, gwjef_ratio,
                       xtje, tcje, gwje, gzje, aveje,
                       dytca_ratio, dytcb_ratio, dytcc_ratio, dytcd_ratio, dytce_ratio, dytcf_ratio,
                       dytca, dytcb, dytcc, dytcd, dytce, dytcf,
                       sjtc, pttc, gstc, qdh, filePath, guid)
    VALUES (iBz, gwd, sl_d, sl_x, sl_l, jg,
            gwjea, gwjeb, gwjec, gwjed, gwjee, gwjef,
            gwjea_ratio, gwjeb_ratio, gwjec_ratio, gwjed_ratio, gwjee_ratio, gwjef_ratio,
            xtje, tcje, gwje, gzje, aveje,
            dytca_ratio, dytcb_ratio, dytcc_ratio, dytcd_ratio, dytce_ratio, dytcf_ratio,
            dytca, dytcb, dytcc, dytcd, dytce, dytcf,
            sjtc, pttc, gstc, qdh, filePath, guid);
  END IF;
END //

CREATE PROCEDURE cSP_App_GuideJS_JD(OUT cResult VARCHAR(500), IN iBz INT, IN cgpNo VARCHAR(50),
  IN personid VARCHAR(50), IN cGuide VARCHAR(100), IN jd VARCHAR(100),
  IN sl_d_s DECIMAL(18,4), IN jg_d_s DECIMAL(18,4), IN sl_x_s DECIMAL(18,4), IN jg_x_s DECIMAL(18,4),
  IN sl_l_s DECIMAL(18,4), IN jg_l_s DECIMAL(18,4),
  IN sl_d_z DECIMAL(18,4), IN jg_d_z DECIMAL(18,4), IN sl_x_z DECIMAL(18,4), IN jg_x_z DECIMAL(18,4),
  IN sl_l_z DECIMAL(18,4), IN jg_l_z DECIMAL(18,4),
  IN lr DECIMAL(18,4), IN dytcratio DECIMAL(18,4), IN dytc DECIMAL(18,4), IN sjtc DECIMAL(18,4),
  IN qptc DECIMAL(18,4), IN gstc DECIMAL(18,4), IN xfmoney DECIMAL(18,4), IN qdmoney DECIMAL(18,4),
  IN dyystc DECIMAL(18,4), IN xm VARCHAR(100), IN igKey INT,
  IN qdh VARCHAR(500), IN filePath VARCHAR(500), IN guid VARCHAR(100))
BEGIN
  CALL bz_sheet(iBz, cgpNo, personid, cGuide, cResult);
  IF cResult IS NULL THEN
    INSERT INTO bz_jd (bz_iNo, jd, sl_d_s, jg_d_s, sl_x_s, jg_x_s, sl_l_s, jg_l_s,
                       sl_d_z, jg_d_z, sl_x_z, jg_x_z, sl_l_z, jg_l_z,
                       lr, dytcratio, dytc, sjtc, qptc, gstc, xfmoney, qdmoney, dyystc,
                       xm, igKey, qdh, filePath, guid)
    VALUES (iBz, jd, sl_d_s, jg_d_s, sl_x_s, jg_x_s, sl_l_s, jg_l_s,
            sl_d_z, jg_d_z, sl_x_z, jg_x_z, sl_l_z, jg_l_z,
            lr, dytcratio, dytc, sjtc, qptc, gstc, xfmoney, qdmoney, dyystc,
            xm, igKey, qdh, filePath, guid);
  END IF;
END //

CREATE PROCEDURE cSP_App_GuideJS_dsdt(OUT cResult VARCHAR(500), IN iBz INT, IN cgpNo VARCHAR(50),
  IN personid VARCHAR(50), IN cGuide VARCHAR(100),
  IN rq VARCHAR(20), IN fs VARCHAR(100), IN xm VARCHAR(100), IN je DECIMAL(18,4), IN igKey INT)
BEGIN
  CALL bz_sheet(iBz, cgpNo, personid, cGuide, cResult);
  IF cResult IS NULL THEN
    INSERT INTO bz_dsdt (bz_iNo, rq, fs, xm, je, igKey)
    VALUES (iBz, NULLIF(rq, ''), fs, xm, je, igKey);
  END IF;
END //

CREATE PROCEDURE cSP_App_GuideJS_qtsr(OUT cResult VARCHAR(500), IN iBz INT, IN cgpNo VARCHAR(50),
  IN personid VARCHAR(50), IN cGuide VARCHAR(100),
  IN lb VARCHAR(100), IN dx VARCHAR(100), IN fylb VARCHAR(100), IN srsm VARCHAR(500), IN ywrq VARCHAR(20),
  IN sl DECIMAL(18,4), IN sldw VARCHAR(50), IN dj DECIMAL(18,4), IN je DECIMAL(18,4),
  IN xsmoney DECIMAL(18,4), IN qdmoney DECIMAL(18,4),
  IN qdh VARCHAR(500), IN filePath VARCHAR(500), IN guid VARCHAR(100))
BEGIN
  CALL bz_sheet(iBz, cgpNo, personid, cGuide, cResult);
  IF cResult IS NULL THEN
    INSERT INTO bz_qtsr (bz_iNo, lb, dx, fylb, srsm, ywrq, sl, sldw, dj, je, xsmoney, qdmoney, qdh, filePath, guid)
    VALUES (iBz, lb, dx, fylb, srsm, NULLIF(ywrq, ''), sl, sldw, dj, je, xsmoney, qdmoney, qdh, filePath, guid);
  END IF;
END //

-- Shuttle-bus guide

CREATE PROCEDURE cSP_App_cx_BCGuideInfo(IN cGuide_bc VARCHAR(50), IN tDate VARCHAR(20))
BEGIN
  SELECT DISTINCT r.jsap_cCarNo, r.jsap_cDriver, r.jsap_cTel
  FROM jsap r
  WHERE r.jsap_cGuide_bc = cGuide_bc AND r.jsap_dDate = tDate
  ORDER BY r.jsap_cCarNo;
END //

CREATE PROCEDURE csp_APP_updateQR(IN cGuide_bc VARCHAR(50), IN cCarNo VARCHAR(50), IN tDate VARCHAR(20), IN iEnd INT)
BEGIN
  UPDATE jsap SET jsap_bEnd = iEnd
  WHERE jsap_cGuide_bc = cGuide_bc AND jsap_cCarNo = cCarNo AND jsap_dDate = tDate;
END //

CREATE PROCEDURE cSP_App_cx_BCspot(IN cGuide_bc VARCHAR(50), IN cCarNo VARCHAR(50), IN cBc VARCHAR(50), IN tDate VARCHAR(20))
BEGIN
  SELECT DISTINCT s.gst_cspot
  FROM jsap_gs o JOIN jsap_gss s ON s.jsap_igKey = o.jsap_igKey
  WHERE o.jsap_cGuide_bc = cGuide_bc AND o.jsap_cCarNo = cCarNo AND o.jsap_cBc = cBc AND o.jsap_dDate = tDate
  ORDER BY s.gst_cspot;
END //

CREATE PROCEDURE cSP_App_cx_bcGuestName_JD(IN cGuide_bc VARCHAR(50), IN cCarNo VARCHAR(50), IN cSpot VARCHAR(100), IN tDate VARCHAR(20))
BEGIN
  SELECT o.jsap_igKey, o.gs_cName, s.gss_iPersons, j.bcjd_iPersons, j.bcjd_mMoney, j.bcjd_cMemo
  FROM jsap_gs o
  JOIN jsap_gss s ON s.jsap_igKey = o.jsap_igKey
  LEFT JOIN bcjd j ON j.bcjd_igKey = o.jsap_igKey AND j.bcjd_cSpot = s.gst_cspot
  WHERE o.jsap_cGuide_bc = cGuide_bc AND o.jsap_cCarNo = cCarNo AND o.jsap_dDate = tDate AND s.gst_cspot = cSpot
  ORDER BY o.jsap_igKey;
END //

CREATE PROCEDURE csp_APP_Insert_bcdyjd(IN cGuide_bc VARCHAR(50), IN cCarNo VARCHAR(50), IN cSpot VARCHAR(100),
  IN tDate VARCHAR(20), IN igKey INT, IN ia DECIMAL(18,4), IN mMoney DECIMAL(18,4), IN cMemo VARCHAR(500))
BEGIN
  REPLACE INTO bcjd (bcjd_igKey, bcjd_cSpot, bcjd_cGuide_bc, bcjd_cCarNo, bcjd_dDate, bcjd_iPersons, bcjd_mMoney, bcjd_cMemo)
  VALUES (igKey, cSpot, cGuide_bc, cCarNo, tDate, ia, mMoney, cMemo);
END //

-- "key-name", so the app can send the key to cSP_App_cx_bcGuestName
CREATE PROCEDURE cSP_App_cx_bcigKey(IN cGuide VARCHAR(50), IN cCarNo VARCHAR(50), IN cDriver VARCHAR(100), IN tDate VARCHAR(20))
BEGIN
  SELECT CONCAT(o.jsap_igKey, '-', o.gs_cName) AS gs_cName
  FROM jsap_gs o
  JOIN jsap r ON r.jsap_cGuide_bc = o.jsap_cGuide_bc AND r.jsap_dDate = o.jsap_dDate
             AND r.jsap_cCarNo = o.jsap_cCarNo AND r.jsap_cBc = o.jsap_cBc
  WHERE o.jsap_cGuide_bc = cGuide AND o.jsap_cCarNo = cCarNo AND o.jsap_dDate = tDate AND r.jsap_cDriver = cDriver
  ORDER BY o.jsap_igKey;
END //

CREATE PROCEDURE cSP_App_cx_bcGuestName(IN igKey INT)
BEGIN
  SELECT o.jsap_cticketNo, g.gs_cName, g.gs_cTel, w.bcwjd_cTime, w.bcwjd_cMemo, w.bcwjd_bJD
  FROM jsap_guest g
  JOIN jsap_gs o ON o.jsap_igKey = g.jsap_igKey
  LEFT JOIN bcwjd w ON w.bcwjd_igKey = g.jsap_igKey AND w.bcwjd_cGuest = g.gs_cName
  WHERE g.jsap_igKey = igKey
  ORDER BY g.gs_cName;
END //

CREATE PROCEDURE csp_APP_Insert_bcdywj(IN cGuide_bc VARCHAR(50), IN cCarNo VARCHAR(50), IN cDriver VARCHAR(100),
  IN tDate VARCHAR(20), IN igKey INT, IN bJD INT, IN bJD_p INT,
  IN cGuest VARCHAR(100), IN cTel VARCHAR(50), IN cTime VARCHAR(50), IN cMemo VARCHAR(500))
BEGIN
  REPLACE INTO bcwjd (bcwjd_igKey, bcwjd_cGuest, bcwjd_cTel, bcwjd_cTime, bcwjd_cMemo, bcwjd_bJD, bcwjd_bJD_p,
                      bcwjd_cGuide_bc, bcwjd_cCarNo, bcwjd_cDriver, bcwjd_dDate)
  VALUES (igKey, cGuest, cTel, cTime, cMemo, bJD, bJD_p, cGuide_bc, cCarNo, cDriver, tDate);
END //

CREATE PROCEDURE csp_app_cx_bcdm_mx(IN cGuide_bc VARCHAR(50), IN cCarNo VARCHAR(50), IN tDate VARCHAR(20))
BEGIN
  SELECT w.bcwjd_igKey, w.bcwjd_cMemo, o.jsap_cticketNo, w.bcwjd_bJD, w.bcwjd_cGuest, w.bcwjd_cTel, w.bcwjd_cTime
  FROM bcwjd w LEFT JOIN jsap_gs o ON o.jsap_igKey = w.bcwjd_igKey
  WHERE w.bcwjd_cGuide_bc = cGuide_bc AND w.bcwjd_cCarNo = cCarNo AND w.bcwjd_dDate = tDate
  ORDER BY w.bcwjd_igKey, w.bcwjd_cGuest;
END //

CREATE PROCEDURE csp_APP_Insert_bcdytc(IN cGuide_bc VARCHAR(50), IN cCarNo VARCHAR(50), IN bc VARCHAR(50),
  IN cDriver VARCHAR(100), IN tDate VARCHAR(20), IN dfmoney DECIMAL(18,4), IN tcmoney DECIMAL(18,4), IN cMemo VARCHAR(500))
BEGIN
  INSERT INTO jsap (jsap_cGuide_bc, jsap_dDate, jsap_cCarNo, jsap_cBc, jsap_cDriver, jsap_mDf, jsap_mTc, jsap_cMemo)
  VALUES (cGuide_bc, tDate, cCarNo, bc, cDriver, dfmoney, tcmoney, cMemo)
  ON DUPLICATE KEY UPDATE jsap_cDriver = cDriver, jsap_mDf = dfmoney, jsap_mTc = tcmoney, jsap_cMemo = cMemo;
END //

DELIMITER ;
