-- Tables of the tour-guide back end (MariaDB 10.11), read and written by db/02_procedures.sql and the text SQL in src/.

-- Login and download
CREATE TABLE bs_person (
  p_cID   VARCHAR(50)  NOT NULL PRIMARY KEY,
  p_cName VARCHAR(100) NOT NULL,
  p_cHelp VARCHAR(100),
  p_cPwd  VARCHAR(100) NOT NULL
);

CREATE TABLE tm_BasicLoad (
  bL_iKey      INT          NOT NULL PRIMARY KEY,
  bL_cTable_ch VARCHAR(100) NOT NULL
);

-- the names of each basic-data list, filed under its tm_BasicLoad type
CREATE TABLE tm_BasicData (
  bL_iKey   INT          NOT NULL,
  bd_cName  VARCHAR(100) NOT NULL,
  PRIMARY KEY (bL_iKey, bd_cName)
);

-- Groups and what the guide of a group may fill in
CREATE TABLE gp (
  gp_cNo     VARCHAR(50) NOT NULL PRIMARY KEY,
  gp_cGuide  VARCHAR(50) NOT NULL,
  gp_dBegin  DATE,
  gp_dEnd    DATE
);

-- the group's guests (orders); key and name go to the guide as "key-name"
CREATE TABLE gs (
  gs_iKey        INT           NOT NULL PRIMARY KEY,
  gp_cNo         VARCHAR(50)   NOT NULL,
  gs_cName       VARCHAR(100)  NOT NULL,
  gs_iPersons_L  DECIMAL(18,4) NOT NULL DEFAULT 0,
  gs_iPersons_D  DECIMAL(18,4) NOT NULL DEFAULT 0,
  gs_iPersons_X  DECIMAL(18,4) NOT NULL DEFAULT 0
);

CREATE TABLE gst (
  gp_cNo     VARCHAR(50)   NOT NULL,
  gst_cSpot  VARCHAR(100)  NOT NULL,
  gst_bSelf  BOOLEAN       NOT NULL DEFAULT FALSE,
  gst_mPrice DECIMAL(18,4),
  PRIMARY KEY (gp_cNo, gst_cSpot)
);

CREATE TABLE gpzbs (
  gp_cNo      VARCHAR(50)  NOT NULL,
  gpzbs_cspot VARCHAR(100) NOT NULL,
  PRIMARY KEY (gp_cNo, gpzbs_cspot)
);

CREATE TABLE gpzb (
  gp_cNo          VARCHAR(50)  NOT NULL,
  gpzb_center     VARCHAR(100) NOT NULL,
  gpzb_mMoney_f   DECIMAL(18,4),
  gpzb_mMoney_c   DECIMAL(18,4),
  gpzb_mCar       DECIMAL(18,4),
  gpzb_mPrice_svr DECIMAL(18,4),
  gpzb_mPerson    DECIMAL(18,4),
  gpzb_mMoney     DECIMAL(18,4),
  PRIMARY KEY (gp_cNo, gpzb_center)
);

CREATE TABLE gprp (
  gp_cNo      VARCHAR(50)  NOT NULL,
  gprp_chotel VARCHAR(100) NOT NULL,
  gprp_bZC    BOOLEAN      NOT NULL DEFAULT FALSE,
  bz_ir       DECIMAL(18,4),
  bz_mPrice   DECIMAL(18,4),
  sr_ir       DECIMAL(18,4),
  sr_mPrice   DECIMAL(18,4),
  dj_ir       DECIMAL(18,4),
  dj_mPrice   DECIMAL(18,4),
  qp_ir       DECIMAL(18,4),
  qp_mPrice   DECIMAL(18,4),
  PRIMARY KEY (gp_cNo, gprp_chotel)
);

-- item types, and the group's items of each type
CREATE TABLE dic (
  dic_cName VARCHAR(100) NOT NULL PRIMARY KEY
);

CREATE TABLE lst (
  gp_cNo    VARCHAR(50)  NOT NULL,
  dic_cName VARCHAR(100) NOT NULL,
  lst_cName VARCHAR(100) NOT NULL,
  PRIMARY KEY (gp_cNo, dic_cName, lst_cName)
);

-- the group's cars: one row per car of each car company (gpc_cEnter)
CREATE TABLE gpc (
  gp_cNo         VARCHAR(50)  NOT NULL,
  gpc_cEnter     VARCHAR(100) NOT NULL,
  gpcr_cCarNo    VARCHAR(50)  NOT NULL,
  gpcr_cDriver   VARCHAR(100),
  gpcr_cTel      VARCHAR(50),
  gpcr_cCarType  VARCHAR(100),
  gpcr_ir        DECIMAL(18,4),
  gpc_cUseType   VARCHAR(100),
  gpc_mPrice     DECIMAL(18,4),
  gpc_mPrice_xj  DECIMAL(18,4),
  PRIMARY KEY (gp_cNo, gpc_cEnter, gpcr_cCarNo)
);

-- Settlement sheets and their lines (one table per kind of line; columns named as the parameters)
CREATE TABLE bz (
  bz_iNo       INT          NOT NULL AUTO_INCREMENT PRIMARY KEY,
  gp_cNo       VARCHAR(50)  NOT NULL,
  bz_cPersonID VARCHAR(50)  NOT NULL,
  bz_cGuide    VARCHAR(100)
);

CREATE TABLE bz_j (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  bz_iNo INT NOT NULL,
  jd VARCHAR(100) NOT NULL,
  crsl DECIMAL(18,4), crjg DECIMAL(18,4),
  etsl DECIMAL(18,4), etjg DECIMAL(18,4),
  lrsl DECIMAL(18,4), lrjg DECIMAL(18,4),
  zjmoney DECIMAL(18,4), xsmoney DECIMAL(18,4), qdmoney DECIMAL(18,4), xfmoney DECIMAL(18,4),
  qdh VARCHAR(500), filePath VARCHAR(500), guid VARCHAR(100)
);

CREATE TABLE bz_f (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  bz_iNo INT NOT NULL,
  hotel VARCHAR(100) NOT NULL,
  bzsl DECIMAL(18,4), bzjg DECIMAL(18,4),
  srsl DECIMAL(18,4), srjg DECIMAL(18,4),
  djsl DECIMAL(18,4), djjg DECIMAL(18,4),
  qpsl DECIMAL(18,4), qpjg DECIMAL(18,4),
  jcsl DECIMAL(18,4), jcjg DECIMAL(18,4),
  mfsl DECIMAL(18,4), mfjg DECIMAL(18,4),
  hz BOOLEAN,
  zjmoney DECIMAL(18,4), xsmoney DECIMAL(18,4), qdmoney DECIMAL(18,4), xfmoney DECIMAL(18,4),
  qdh VARCHAR(500), filePath VARCHAR(500), guid VARCHAR(100)
);

-- cttype: 0 早, 1 晚, 2 中
CREATE TABLE bz_c (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  bz_iNo INT NOT NULL,
  ct VARCHAR(100) NOT NULL,
  cttype INT,
  crsl DECIMAL(18,4), crjg DECIMAL(18,4),
  etsl DECIMAL(18,4), etjg DECIMAL(18,4),
  zjmoney DECIMAL(18,4), qdmoney DECIMAL(18,4), xfmoney DECIMAL(18,4), xsmoney DECIMAL(18,4),
  qdh VARCHAR(500), filePath VARCHAR(500), guid VARCHAR(100)
);

CREATE TABLE bz_car (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  bz_iNo INT NOT NULL,
  cd VARCHAR(100) NOT NULL,
  sj VARCHAR(100), lxdh VARCHAR(50), cph VARCHAR(50), cxzs VARCHAR(100), ycxs VARCHAR(100),
  cf DECIMAL(18,4),
  qsrq DATE, jsrq DATE,
  xfmoney DECIMAL(18,4)
);

CREATE TABLE bz_qtzc (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  bz_iNo INT NOT NULL,
  lb VARCHAR(100), dx VARCHAR(100), fyzt VARCHAR(100), zcsm VARCHAR(500),
  sl DECIMAL(18,4), sldw VARCHAR(50), dj DECIMAL(18,4), je DECIMAL(18,4),
  xfmoney DECIMAL(18,4), qdmoney DECIMAL(18,4),
  qdh VARCHAR(500), filePath VARCHAR(500), guid VARCHAR(100)
);

CREATE TABLE bz_zb (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  bz_iNo INT NOT NULL,
  djs VARCHAR(500),
  money_j DECIMAL(18,4), money_f DECIMAL(18,4), money_c DECIMAL(18,4), money_car DECIMAL(18,4),
  money_d DECIMAL(18,4), money_qt DECIMAL(18,4), money_rtf DECIMAL(18,4),
  hjmoney DECIMAL(18,4), qdmoney DECIMAL(18,4), xfmoney DECIMAL(18,4)
);

CREATE TABLE bz_gw (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  bz_iNo INT NOT NULL,
  gwd VARCHAR(100),
  sl_d DECIMAL(18,4), sl_x DECIMAL(18,4), sl_l DECIMAL(18,4), jg DECIMAL(18,4),
  gwjea DECIMAL(18,4), gwjeb DECIMAL(18,4), gwjec DECIMAL(18,4),
  gwjed DECIMAL(18,4), gwjee DECIMAL(18,4), gwjef DECIMAL(18,4),
  gwjea_ratio DECIMAL(18,4), gwjeb_ratio DECIMAL(18,4), gwjec_ratio DECIMAL(18,4),
  gwjed_ratio DECIMAL(18,4), gwjee_ratio DECIMAL(18,4), gwjef_ratio DECIMAL(18,4),
  xtje DECIMAL(18,4), tcje DECIMAL(18,4), gwje DECIMAL(18,4), gzje DECIMAL(18,4), aveje DECIMAL(18,4),
  dytca_ratio DECIMAL(18,4), dytcb_ratio DECIMAL(18,4), dytcc_ratio DECIMAL(18,4),
  dytcd_ratio DECIMAL(18,4), dytce_ratio DECIMAL(18,4), dytcf_ratio DECIMAL(18,4),
  dytca DECIMAL(18,4), dytcb DECIMAL(18,4), dytcc DECIMAL(18,4),
  dytcd DECIMAL(18,4), dytce DECIMAL(18,4), dytcf DECIMAL(18,4),
  sjtc DECIMAL(18,4), pttc DECIMAL(18,4), gstc DECIMAL(18,4),
  qdh VARCHAR(500), filePath VARCHAR(500), guid VARCHAR(100)
);

-- igKey and xm: the guest (gs_iKey and name) the side trip is for
CREATE TABLE bz_jd (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  bz_iNo INT NOT NULL,
  jd VARCHAR(100) NOT NULL,
  sl_d_s DECIMAL(18,4), jg_d_s DECIMAL(18,4), sl_x_s DECIMAL(18,4), jg_x_s DECIMAL(18,4),
  sl_l_s DECIMAL(18,4), jg_l_s DECIMAL(18,4),
  sl_d_z DECIMAL(18,4), jg_d_z DECIMAL(18,4), sl_x_z DECIMAL(18,4), jg_x_z DECIMAL(18,4),
  sl_l_z DECIMAL(18,4), jg_l_z DECIMAL(18,4),
  lr DECIMAL(18,4), dytcratio DECIMAL(18,4), dytc DECIMAL(18,4), sjtc DECIMAL(18,4),
  qptc DECIMAL(18,4), gstc DECIMAL(18,4), xfmoney DECIMAL(18,4), qdmoney DECIMAL(18,4),
  dyystc DECIMAL(18,4),
  xm VARCHAR(100), igKey INT,
  qdh VARCHAR(500), filePath VARCHAR(500), guid VARCHAR(100)
);

CREATE TABLE bz_dsdt (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  bz_iNo INT NOT NULL,
  rq DATE, fs VARCHAR(100), xm VARCHAR(100), je DECIMAL(18,4), igKey INT
);

CREATE TABLE bz_qtsr (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  bz_iNo INT NOT NULL,
  lb VARCHAR(100), dx VARCHAR(100), fylb VARCHAR(100), srsm VARCHAR(500),
  ywrq DATE,
  sl DECIMAL(18,4), sldw VARCHAR(50), dj DECIMAL(18,4), je DECIMAL(18,4),
  xsmoney DECIMAL(18,4), qdmoney DECIMAL(18,4),
  qdh VARCHAR(500), filePath VARCHAR(500), guid VARCHAR(100)
);

-- Shuttle bus: a run is one guide's bus on one day and 班次 (jsap_cBc)
CREATE TABLE jsap (
  jsap_cGuide_bc VARCHAR(50)  NOT NULL,
  jsap_dDate     DATE         NOT NULL,
  jsap_cCarNo    VARCHAR(50)  NOT NULL,
  jsap_cBc       VARCHAR(50)  NOT NULL,
  jsap_cDriver   VARCHAR(100),
  jsap_cTel      VARCHAR(50),
  jsap_bEnd      BOOLEAN      NOT NULL DEFAULT FALSE,
  jsap_mDf       DECIMAL(18,4),
  jsap_mTc       DECIMAL(18,4),
  jsap_cMemo     VARCHAR(500),
  PRIMARY KEY (jsap_cGuide_bc, jsap_dDate, jsap_cCarNo, jsap_cBc)
);

-- the orders (batches) on a run
CREATE TABLE jsap_gs (
  jsap_igKey     INT          NOT NULL PRIMARY KEY,
  jsap_cGuide_bc VARCHAR(50)  NOT NULL,
  jsap_dDate     DATE         NOT NULL,
  jsap_cCarNo    VARCHAR(50)  NOT NULL,
  jsap_cBc       VARCHAR(50)  NOT NULL,
  gs_cName       VARCHAR(100) NOT NULL,
  jsap_cticketNo VARCHAR(100)
);

-- the stops of an order, with the persons booked there
CREATE TABLE jsap_gss (
  jsap_igKey   INT           NOT NULL,
  gst_cspot    VARCHAR(100)  NOT NULL,
  gss_iPersons DECIMAL(18,4) NOT NULL DEFAULT 0,
  PRIMARY KEY (jsap_igKey, gst_cspot)
);

-- the guests of an order
CREATE TABLE jsap_guest (
  jsap_igKey INT          NOT NULL,
  gs_cName   VARCHAR(100) NOT NULL,
  gs_cTel    VARCHAR(50),
  PRIMARY KEY (jsap_igKey, gs_cName)
);

-- what the bus guide saved for an order at a stop
CREATE TABLE bcjd (
  bcjd_igKey     INT           NOT NULL,
  bcjd_cSpot     VARCHAR(100)  NOT NULL,
  bcjd_cGuide_bc VARCHAR(50),
  bcjd_cCarNo    VARCHAR(50),
  bcjd_dDate     DATE,
  bcjd_iPersons  DECIMAL(18,4),
  bcjd_mMoney    DECIMAL(18,4),
  bcjd_cMemo     VARCHAR(500),
  PRIMARY KEY (bcjd_igKey, bcjd_cSpot)
);

-- the bus guide's roll call, one row per guest of an order
CREATE TABLE bcwjd (
  bcwjd_igKey    INT          NOT NULL,
  bcwjd_cGuest   VARCHAR(100) NOT NULL,
  bcwjd_cTel     VARCHAR(50),
  bcwjd_cTime    VARCHAR(50),
  bcwjd_cMemo    VARCHAR(500),
  bcwjd_bJD      BOOLEAN      NOT NULL DEFAULT FALSE,
  bcwjd_bJD_p    BOOLEAN      NOT NULL DEFAULT FALSE,
  bcwjd_cGuide_bc VARCHAR(50),
  bcwjd_cCarNo   VARCHAR(50),
  bcwjd_cDriver  VARCHAR(100),
  bcwjd_dDate    DATE,
  PRIMARY KEY (bcwjd_igKey, bcwjd_cGuest)
);
