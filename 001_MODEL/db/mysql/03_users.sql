-- Users (DAL_MYSQL.DAL_USER): sign-in, the chart points and remote access rights of each user.
DROP TABLE IF EXISTS user;
CREATE TABLE user (
  usr_id_pk INT AUTO_INCREMENT PRIMARY KEY,
  usr_code VARCHAR(50) NOT NULL UNIQUE,
  usr_name VARCHAR(100) NOT NULL DEFAULT '',
  usr_password VARCHAR(100) NOT NULL DEFAULT '',
  usr_hirarchy VARCHAR(50) NOT NULL DEFAULT '',
  usr_layout VARCHAR(200),
  usr_offer INT NOT NULL DEFAULT 0,
  usr_is_active TINYINT NOT NULL DEFAULT 1,
  usr_user INT
);

DROP TABLE IF EXISTS internal_setting;
CREATE TABLE internal_setting (
  setting_usr_id_fk INT PRIMARY KEY,
  setting_is_open_last_doc TINYINT, setting_invoice_set_limit INT, setting_invoice_default_limit INT,
  setting_expense_set_limit INT, setting_expense_default_limit INT, setting_transfer_set_limit INT,
  setting_transfer_default_limit INT, setting_rcpt_set_limit INT, setting_rcpt_default_limit INT
);

DROP TABLE IF EXISTS charts_layout;
CREATE TABLE charts_layout (cl_usr_id_fk INT PRIMARY KEY, cl_is_open_last_chrt TINYINT, cl_page_index INT);

DROP TABLE IF EXISTS chart_points;
CREATE TABLE chart_points (
  cpoints_id_pk INT AUTO_INCREMENT PRIMARY KEY,
  cpoints_name VARCHAR(100),
  cpoints_in VARCHAR(100),
  cpoints_in_retn_code VARCHAR(100),
  cpoints_out VARCHAR(100),
  cpoints_out_retn_code VARCHAR(100),
  cpoints_usr_id_fk INT
);

DROP TABLE IF EXISTS usr_remote_access;
CREATE TABLE usr_remote_access (
  usr_remote_id INT AUTO_INCREMENT PRIMARY KEY,
  usr_offer_fk INT,
  usr_id_fk INT,
  usr_rights_company TINYINT NOT NULL DEFAULT 0,
  usr_rights_branches TINYINT NOT NULL DEFAULT 0,
  usr_rights_users TINYINT NOT NULL DEFAULT 0,
  usr_rights_general TINYINT NOT NULL DEFAULT 0,
  usr_rights_item_types TINYINT NOT NULL DEFAULT 0,
  usr_rights_items TINYINT NOT NULL DEFAULT 0,
  usr_rights_sizes TINYINT NOT NULL DEFAULT 0,
  usr_rights_price_list TINYINT NOT NULL DEFAULT 0,
  usr_rights_general_accounts TINYINT NOT NULL DEFAULT 0,
  usr_rights_flows TINYINT NOT NULL DEFAULT 0,
  usr_rights_journal_entry TINYINT NOT NULL DEFAULT 0,
  usr_rights_transfers TINYINT NOT NULL DEFAULT 0,
  usr_rights_expenses TINYINT NOT NULL DEFAULT 0,
  usr_rights_receipts TINYINT NOT NULL DEFAULT 0,
  usr_rights_invoices TINYINT NOT NULL DEFAULT 0,
  usr_rights_payment_terms TINYINT NOT NULL DEFAULT 0,
  usr_rights_transport TINYINT NOT NULL DEFAULT 0,
  usr_rights_warehouse_inventory TINYINT NOT NULL DEFAULT 0,
  usr_rights_bank_accounts TINYINT NOT NULL DEFAULT 0,
  usr_rights_general_ledger TINYINT NOT NULL DEFAULT 0,
  usr_rights_income_statement TINYINT NOT NULL DEFAULT 0,
  usr_rights_balance_sheet TINYINT NOT NULL DEFAULT 0,
  usr_rights_reports_tep TINYINT NOT NULL DEFAULT 0,
  usr_rights_scenarios TINYINT NOT NULL DEFAULT 0,
  usr_rights_charts TINYINT NOT NULL DEFAULT 0,
  usr_rights_templates TINYINT NOT NULL DEFAULT 0,
  usr_rights_remote TINYINT NOT NULL DEFAULT 0,
  usr_rights_backup_restore TINYINT NOT NULL DEFAULT 0,
  usr_rights_settings TINYINT NOT NULL DEFAULT 0
);

DROP TABLE IF EXISTS company;
CREATE TABLE company (comp_id_pk INT AUTO_INCREMENT PRIMARY KEY, comp_code VARCHAR(50), comp_name VARCHAR(200), comp_logo BLOB);

DROP PROCEDURE IF EXISTS USER_ADD;
DELIMITER //
CREATE PROCEDURE USER_ADD(IN _USR_CODE VARCHAR(50), IN _USR_NAME VARCHAR(100), IN _USR_USER INT)
BEGIN
  INSERT INTO user (usr_code, usr_name, usr_user) VALUES (_USR_CODE, _USR_NAME, _USR_USER);
  SELECT LAST_INSERT_ID();
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS USER_UPDATE;
CREATE PROCEDURE USER_UPDATE(IN _USR_CODE VARCHAR(50), IN _USR_NAME VARCHAR(100), IN _USR_ID INT)
  UPDATE user SET usr_code = _USR_CODE, usr_name = _USR_NAME WHERE usr_id_pk = _USR_ID;
