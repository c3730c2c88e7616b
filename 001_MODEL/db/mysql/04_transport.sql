-- Transport documents (DAL_MYSQL.DAL_TRANSPORT) and their detail rows.
DROP TABLE IF EXISTS transport;
CREATE TABLE transport (
  TRS_id_pk INT AUTO_INCREMENT PRIMARY KEY,
  TRS_cmpny_id_fk INT NOT NULL DEFAULT 0,
  TRS_NO INT NOT NULL,
  TRS_DATE DATETIME NOT NULL,
  TRS_notes VARCHAR(500),
  TRS_flow INT NOT NULL DEFAULT 0,
  TRS_user INT
);

DROP TABLE IF EXISTS genral;
CREATE TABLE genral (gra_id_pk INT AUTO_INCREMENT PRIMARY KEY);

DROP TABLE IF EXISTS transport_details;
CREATE TABLE transport_details (
  TRSD_id_pk INT AUTO_INCREMENT PRIMARY KEY,
  TRSD_trs_id_fk INT NOT NULL,
  TRSD_grweh_id_fk INT,
  TRSD_truck VARCHAR(100),
  TRSD_trailer_id INT,
  TRSD_state_id_from INT,
  TRSD_qty DECIMAL(18,3),
  TRSD_flow INT,
  TRSD_gra_id_fk INT,
  TRSD_gra_time_in DATETIME,
  TRSD_gra_no_non_speak VARCHAR(100),
  TRSD_com_id_fk INT,
  TRSD_sup_id_fk INT,
  TRSD_outdoc_id_fk INT
);

-- The next free transport number.
DROP PROCEDURE IF EXISTS TRANSPORT_NEW_NO;
CREATE PROCEDURE TRANSPORT_NEW_NO()
  SELECT IFNULL(MAX(TRS_NO), 0) + 1 FROM transport;

-- Adds a transport under the next free number, dated now, and returns its id.
DROP PROCEDURE IF EXISTS TRANSPORT_ADD;
DELIMITER //
CREATE PROCEDURE TRANSPORT_ADD(IN _TRS_cmpny_id_fk INT, IN _TRS_flow INT, IN _TRS_notes VARCHAR(500), IN _TRS_user INT)
BEGIN
  INSERT INTO transport (TRS_cmpny_id_fk, TRS_NO, TRS_DATE, TRS_notes, TRS_flow, TRS_user)
  SELECT _TRS_cmpny_id_fk, IFNULL(MAX(TRS_NO), 0) + 1, NOW(), _TRS_notes, _TRS_flow, _TRS_user FROM transport;
  SELECT LAST_INSERT_ID();
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS TRANSPORT_UPDATE;
CREATE PROCEDURE TRANSPORT_UPDATE(IN _TRS_cmpny_id_fk INT, IN _TRS_flow INT, IN _TRS_notes VARCHAR(500), IN _TRS_id_pk INT)
  UPDATE transport SET TRS_cmpny_id_fk = _TRS_cmpny_id_fk, TRS_flow = _TRS_flow, TRS_notes = _TRS_notes WHERE TRS_id_pk = _TRS_id_pk;

DROP PROCEDURE IF EXISTS TRANSPORT_DETAIL_ADD;
CREATE PROCEDURE TRANSPORT_DETAIL_ADD(IN _TRSD_grweh_id_fk INT, IN _TRSD_trs_id_fk INT, IN _TRSD_truck VARCHAR(100),
  IN _TRSD_trailer_id INT, IN _TRSD_state_id_from INT, IN _TRSD_qty DECIMAL(18,3), IN _TRSD_flow INT)
  INSERT INTO transport_details (TRSD_grweh_id_fk, TRSD_trs_id_fk, TRSD_truck, TRSD_trailer_id, TRSD_state_id_from, TRSD_qty, TRSD_flow)
  VALUES (_TRSD_grweh_id_fk, _TRSD_trs_id_fk, _TRSD_truck, _TRSD_trailer_id, _TRSD_state_id_from, _TRSD_qty, _TRSD_flow);
