-- Reports (DAL.DAL_REPORT and DAL_MYSQL.DAL_REPORT): the report designs, and the report views the
-- reports read, over the accounts, materials, bills and debits of the other areas. A bill of type
-- PUR brings its materials in and is a supply (40); any other bill takes them out and is a sale (20).
DROP TABLE IF EXISTS REPORT_DESGIN;
CREATE TABLE REPORT_DESGIN (txt_id_pk INT PRIMARY KEY, txt_name VARCHAR(100), txt_system VARCHAR(100),
  txt_flag_default TINYINT NOT NULL DEFAULT 0, txt_logo LONGBLOB);
DROP PROCEDURE IF EXISTS REPORT_DESGIN_ADD;
DROP PROCEDURE IF EXISTS REPORT_DESGIN_UPDATE;
DROP PROCEDURE IF EXISTS REPORT_DESGIN_RENAME;
DROP PROCEDURE IF EXISTS REPORT_DESGIN_DELETE;
DELIMITER //
CREATE PROCEDURE REPORT_DESGIN_ADD(IN txt_id_pk INT, IN txt_name VARCHAR(100), IN txt_system VARCHAR(100),
  IN txt_flag_default TINYINT, IN txt_logo LONGBLOB)
BEGIN
  INSERT INTO REPORT_DESGIN VALUES (txt_id_pk, txt_name, txt_system, txt_flag_default, txt_logo);
  SELECT txt_id_pk;
END //
CREATE PROCEDURE REPORT_DESGIN_UPDATE(IN txt_system VARCHAR(100), IN txt_flag_default TINYINT, IN txt_id_pk INT)
  UPDATE REPORT_DESGIN SET REPORT_DESGIN.txt_system = txt_system, REPORT_DESGIN.txt_flag_default = txt_flag_default
  WHERE REPORT_DESGIN.txt_id_pk = txt_id_pk //
-- The new name comes in as txt_system.
CREATE PROCEDURE REPORT_DESGIN_RENAME(IN txt_system VARCHAR(100), IN txt_id_pk INT)
  UPDATE REPORT_DESGIN SET REPORT_DESGIN.txt_name = txt_system WHERE REPORT_DESGIN.txt_id_pk = txt_id_pk //
CREATE PROCEDURE REPORT_DESGIN_DELETE(IN txt_id_pk INT)
  DELETE FROM REPORT_DESGIN WHERE REPORT_DESGIN.txt_id_pk = txt_id_pk //
DELIMITER ;

CREATE OR REPLACE VIEW report_account AS SELECT ACC_ID AS id_pk, IFNULL(acc_no, ACC_ID) AS txt_acc_no, ACC_NAME AS txt_name,
  A_E_NAME AS txt_name_en, 0 AS txt_closed, 0 AS txt_store_id FROM ACCOUNT;
CREATE OR REPLACE VIEW report_material AS SELECT M.MAT_ID_PK AS id_pk, CAST(M.MAT_NUMBER AS SIGNED) AS txt_code, M.MAT_NAME AS txt_name,
  CONCAT_WS(' ', M.MAT_NAME, M.MAT_NAME_2) AS txt_full_name,
  IFNULL((SELECT SUM(Q.QTY) FROM MATERIAL_QTY Q WHERE Q.MAT_ID_FK = M.MAT_ID_PK), 0) AS txt_quantity,
  M.MAT_PRICE1 AS txt_price1, M.MAT_PRICE2 AS txt_price2, M.MAT_PRICE3 AS txt_price3, M.MAT_PRICE4 AS txt_price4,
  IFNULL(M.MAT_CURRENCY, 1) AS txt_cur_id, IF(M.MAT_ACTIVE = 0, 1, 0) AS txt_stop, M.MAT_PRENT_ID AS txt_parent_id,
  M.MAT_TYPE AS txt_type, M.MAT_TYPE AS txt_type1, M.MAT_BARCODE AS txt_symbol, M.MAT_CONSUM_PACK AS txt_unit_short_len,
  M.MAT_PURCH_PACK AS txt_unit_short_len2, M.MAT_QTY_MIN AS txt_min FROM MATERIAL M;
-- A material's movements: a row per bill line.
CREATE OR REPLACE VIEW Material_Serial AS SELECT I.BIL_ITEM_ID AS txt_row_id, I.MAT_ID AS id_pk, I.MAT_ID AS txt_mat_id,
  I.MAT_ID AS txt_acc_no, B.BIL_DATE AS txt_date, M.MAT_EXPIRE AS txt_end_date,
  IF(B.BIL_TYPE = 'PUR', I.Mat_quantity, 0) AS txt_in, IF(B.BIL_TYPE = 'PUR', 0, I.Mat_quantity) AS txt_out,
  I.MAT_PRICE_SOLD AS txt_p_price, IFNULL(I.CUR_ID, 1) AS txt_cur_id, IFNULL(I.CUR_FACTOR, 1) AS txt_cur_price, 0 AS txt_deg,
  0 AS txt_sub_id, I.MAT_SERIAL AS txt_serial, I.Mat_quantity AS txt_serial_qty, I.Mat_quantity AS txt_count,
  B.BIL_ENTERED_USER_NAME AS txt_acc_name, 2 AS txt_level
  FROM tbl_bill_items I JOIN tbl_bill B ON B.BIL_ID = I.Bil_id LEFT JOIN MATERIAL M ON M.MAT_ID_PK = I.MAT_ID
  WHERE B.BIL_IS_DELETED = 0;
CREATE OR REPLACE VIEW Material_Serial_Sold AS SELECT txt_mat_id, txt_serial FROM Material_Serial
  WHERE txt_out > 0 AND txt_serial IS NOT NULL;
CREATE OR REPLACE VIEW V_Material_Quantity AS SELECT id_pk, txt_quantity AS txt_quantity_now FROM report_material;
-- An account's movements: a row per voucher line.
CREATE OR REPLACE VIEW V_Account_Balance_From_Query AS SELECT D.det_id AS txt_row_id, D.deb_ACC_det_ID AS txt_acc_no,
  H.deb_date AS txt_date, IFNULL(D.deb_deb, 0) AS txt_debits, IFNULL(D.deb_cred, 0) AS txt_credits,
  IFNULL(D.deb_cur_id, H.deb_cur_id) AS txt_cur_id, IFNULL(D.deb_cur_price, H.deb_cur_price) AS txt_cur_price,
  IFNULL(D.deb_cost_center_ID, 0) AS txt_cost_id, D.deb_detail_note AS txt_desc, H.deb_notes AS txt_notes, H.deb_type AS txt_type,
  H.deb_VOUCHER_NO AS txt_serial, 1 AS txt_level, 0 AS txt_sec_study, A.ACC_TYPE AS txt_acc_type, 0 AS txt_closed,
  0 AS txt_store_id, 1 AS txt_eff, IFNULL(D.deb_deb, 0) AS txt_deb_b_data, IFNULL(D.deb_deb, 0) AS txt_deb_b_data2,
  IFNULL(D.deb_cred, 0) AS txt_cred_b_data, IFNULL(D.deb_cred, 0) AS txt_cred_b_data2
  FROM debit_details D JOIN debit H ON H.deb_id = D.deb_id LEFT JOIN ACCOUNT A ON A.ACC_ID = D.deb_ACC_det_ID;
-- A bill's values for its account: a sale is owed to the account's debit, a supply to its credit.
CREATE OR REPLACE VIEW V_BILLS_VALUES AS SELECT B.BIL_ID AS txt_row_id, B.BIL_ID AS txt_bill_id, B.BIL_NO AS bill_cnt,
  B.MEM_CUST_ID AS txt_acc_no, A.ACC_NAME AS txt_acc_name, B.BIL_DATE AS txt_date, IF(B.BIL_TYPE = 'PUR', 40, 20) AS txt_type,
  1 AS txt_cur_id, 1 AS txt_cur_price, 0 AS txt_cost_id, 0 AS txt_deg, 0 AS txt_store_id, 0 AS txt_goods_type,
  1 - B.BIL_IS_DELETED AS txt_eff, B.BIL_DESC AS txt_notes, B.BIL_TOTAL AS txt_bill_total, B.BIL_TOTAL AS txt_price,
  B.BIL_DISCOUNT AS txt_discount, IFNULL(B.BIL_TAX_VALUE, 0) AS txt_tax, B.BIL_BALANCE AS txt_remaining_balance,
  B.BIL_BALANCE AS txt_remaining_balance2, B.BIL_BALANCE AS REMAIN_BALANCE_ALL, B.BIL_BALANCE AS DEBIT_BALANCE,
  IF(B.BIL_TYPE = 'PUR', 0, B.BIL_TOTAL) AS txt_deb_b_data, IF(B.BIL_TYPE = 'PUR', 0, B.BIL_TOTAL) AS txt_deb_b_data2,
  IF(B.BIL_TYPE = 'PUR', B.BIL_TOTAL, 0) AS txt_cred_b_data, IF(B.BIL_TYPE = 'PUR', B.BIL_TOTAL, 0) AS txt_cred_b_data2,
  IF(B.BIL_TYPE = 'PUR', B.BIL_DISCOUNT, 0) AS txt_deb_b_info, IF(B.BIL_TYPE = 'PUR', B.BIL_DISCOUNT, 0) AS txt_deb_b_info2,
  IF(B.BIL_TYPE = 'PUR', 0, B.BIL_DISCOUNT) AS txt_cred_b_info, IF(B.BIL_TYPE = 'PUR', 0, B.BIL_DISCOUNT) AS txt_cred_b_info2
  FROM tbl_bill B LEFT JOIN ACCOUNT A ON A.ACC_ID = B.MEM_CUST_ID;
CREATE OR REPLACE VIEW V_BILLS_VALUES_SUPPLY AS SELECT * FROM V_BILLS_VALUES WHERE txt_type = 40;
CREATE OR REPLACE VIEW V_BILLS_PAYMENTS AS SELECT txt_acc_no, txt_date, txt_deg, txt_store_id, txt_cur_id, txt_goods_type,
  txt_bill_total - txt_discount + txt_tax - txt_remaining_balance AS txt_paid FROM V_BILLS_VALUES;
CREATE OR REPLACE VIEW report_bill AS SELECT BIL_ID AS id_pk, MEM_CUST_ID AS txt_acc_no, BIL_DATE AS txt_date,
  1 - BIL_IS_DELETED AS txt_eff, 0 AS txt_store_degree, 0 AS txt_deg, 0 AS txt_store_id, 0 AS txt_sec_study,
  IF(BIL_TYPE = 'PUR', 40, 20) AS txt_type, 0 AS txt_cost_id, 0 AS txt_goods_type, 0 AS txt_sales_back FROM tbl_bill;
CREATE OR REPLACE VIEW V_POS_BILLS AS SELECT BIL_ID AS id_pk, Form_id AS txt_pos_id FROM tbl_bill;
CREATE OR REPLACE VIEW Account_Debit_View AS SELECT def_id, def_name, def_ACC_ID AS txt_acc_no, def_amount, def_cur_id
  FROM debit_def;

-- What the prints look up: cost centers, the items of a list, the exams registered, and teachers
-- with the student groups they teach and their share.
DROP TABLE IF EXISTS cost_center;
CREATE TABLE cost_center (cntr_id INT PRIMARY KEY, cntr_name VARCHAR(100));
DROP TABLE IF EXISTS list_items;
CREATE TABLE list_items (item_id INT AUTO_INCREMENT PRIMARY KEY, rel_code VARCHAR(50), rep_name VARCHAR(100));
DROP TABLE IF EXISTS exam_register;
CREATE TABLE exam_register (exm_id INT AUTO_INCREMENT PRIMARY KEY, exm_date DATETIME, exm_type VARCHAR(20),
  exm_exam_value DECIMAL(18,4) NOT NULL DEFAULT 0);
DROP TABLE IF EXISTS teacher_groups;
CREATE TABLE teacher_groups (teacher_acc_id INT, student_LIST_Group_Code INT, share_ratio DECIMAL(18,4) NOT NULL DEFAULT 0);
