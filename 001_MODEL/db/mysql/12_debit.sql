-- Debits (DAL_MYSQL.DAL_Debit): vouchers and journal entries with their lines, the copies a delete
-- leaves behind, debit definitions, trips and the vouchers they write.
DROP TABLE IF EXISTS debit;
CREATE TABLE debit (
  deb_id INT AUTO_INCREMENT PRIMARY KEY, deb_date DATETIME, deb_type INT, deb_VOUCHER_NO INT, deb_ACC_ID INT,
  deb_ACC_ID_FROM INT, deb_cur_id INT NOT NULL DEFAULT 1, deb_cur_price DECIMAL(18,4) NOT NULL DEFAULT 1,
  deb_cost_center_ID INT, deb_notes VARCHAR(200), deb_par_1 INT, deb_par_2 INT, deb_ch_no VARCHAR(50),
  deb_ch_det_no VARCHAR(50), deb_ch_due_date DATETIME, deb_cash_amount DECIMAL(18,4), deb_total_amount DECIMAL(18,4),
  deb_is_Identical INT NOT NULL DEFAULT 0, deb_chdev_ID INT, deb_at_start INT NOT NULL DEFAULT 0,
  in_modified INT NOT NULL DEFAULT 0, deb_add_date DATETIME, deb_edit_user INT, fun_name VARCHAR(100),
  acc_name_E VARCHAR(100)
);
-- The lines are written as deb_deb and deb_cred and read as det_deb and det_cred.
DROP TABLE IF EXISTS debit_details;
CREATE TABLE debit_details (
  det_id INT AUTO_INCREMENT PRIMARY KEY, deb_id INT, deb_ACC_det_ID INT, deb_cost_center_ID INT,
  deb_detail_note VARCHAR(200), deb_deb DECIMAL(18,4), deb_cred DECIMAL(18,4), deb_cur_id INT,
  deb_cur_price DECIMAL(18,4), det_deb DECIMAL(18,4) AS (deb_deb), det_cred DECIMAL(18,4) AS (deb_cred),
  det_deb_def_id INT NOT NULL DEFAULT 0
);
DROP TABLE IF EXISTS debit_del;
CREATE TABLE debit_del (deb_id INT PRIMARY KEY, deb_par_1 INT, deb_date DATETIME, deb_cur_id INT,
  deb_cur_price DECIMAL(18,4), deb_type INT, deb_VOUCHER_NO INT, deb_notes VARCHAR(200), deb_ACC_ID INT, deb_at_start INT);
DROP TABLE IF EXISTS debit_details_del;
CREATE TABLE debit_details_del (del_deb_id INT, del_det_acc_account_ID INT, det_cost_center_ID INT,
  det_deb DECIMAL(18,4), det_cred DECIMAL(18,4), det_cur_id INT, det_detail_note VARCHAR(200), det_cur_price DECIMAL(18,4));
DELIMITER //
CREATE TRIGGER debit_keep_deleted BEFORE DELETE ON debit FOR EACH ROW
BEGIN
  REPLACE INTO debit_del VALUES (OLD.deb_id, OLD.deb_par_1, OLD.deb_date, OLD.deb_cur_id, OLD.deb_cur_price, OLD.deb_type,
    OLD.deb_VOUCHER_NO, OLD.deb_notes, OLD.deb_ACC_ID, OLD.deb_at_start);
  INSERT INTO debit_details_del SELECT deb_id, deb_ACC_det_ID, deb_cost_center_ID, deb_deb, deb_cred, deb_cur_id,
    deb_detail_note, deb_cur_price FROM debit_details WHERE deb_id = OLD.deb_id;
END //
DELIMITER ;

DROP TABLE IF EXISTS account_voucher;
CREATE TABLE account_voucher (
  deb_id INT AUTO_INCREMENT PRIMARY KEY, deb_type INT, deb_at_start INT NOT NULL DEFAULT 0, fund_id INT, deb_date DATETIME,
  deb_VOUCHER_NO INT, deb_ACC_ID INT, deb_cur_id INT, deb_cur_price DECIMAL(18,4), deb_notes VARCHAR(200), deb_i_no INT,
  deb_due_DATE DATETIME, deb_AMOUNT_ACC_CUR DECIMAL(18,4), deb_AMOUNT DECIMAL(18,4), deb_AMOUNT_ACC_CUR_CHECK INT,
  deb_cost_center_ID INT, deb_add_date DATETIME, deb_edit_user INT
);
DROP TABLE IF EXISTS funds;
CREATE TABLE funds (fun_id INT PRIMARY KEY, fun_name VARCHAR(100));
DROP TABLE IF EXISTS account_sequence_no;
CREATE TABLE account_sequence_no (at_type INT, at_i_no INT);

DROP TABLE IF EXISTS debit_def;
CREATE TABLE debit_def (
  def_id INT AUTO_INCREMENT PRIMARY KEY, def_name VARCHAR(100) NOT NULL DEFAULT '', def_ACC_ID INT, def_cost_center_ID INT,
  def_notes VARCHAR(200), def_deb_or_cred INT, def_amount DECIMAL(18,4), def_all_acc INT, def_par_1 INT, def_par_2 INT,
  def_Rec_or_pay INT, def_cur_id INT, def_cur_price DECIMAL(18,4) NOT NULL DEFAULT 1, def_INDEX INT,
  def_start_date DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP, def_end_date DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  def_last_date DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

DROP TABLE IF EXISTS trip;
CREATE TABLE trip (
  TRP_ID INT AUTO_INCREMENT PRIMARY KEY, TRP_TYPE INT, TRP_NUMBER INT, TRP_DATE DATETIME, cur_id INT,
  cur_price DECIMAL(18,4), TRP_NOTE VARCHAR(200), TRP_AMOUNT DECIMAL(18,4), TRP_AMOUNT_DRIVER DECIMAL(18,4),
  TRP_AMOUNT_WINER DECIMAL(18,4), ACC_ID_CAR INT, ACC_ID_CLIENT INT, ACC_ID_DRIVER INT, ACC_ID_WINER INT, BIL_NO INT
);
