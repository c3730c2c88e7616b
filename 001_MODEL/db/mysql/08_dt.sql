-- General lists (DAL_MYSQL.DAL_DT): the generic lists and their numbers, salesmen, stores, tables,
-- kitchens, taxes, groups, item classes, currencies and sale points.
DROP TABLE IF EXISTS general_four_dt;
CREATE TABLE general_four_dt (no INT NOT NULL DEFAULT 0, _type VARCHAR(50), year VARCHAR(50));

DROP TABLE IF EXISTS Area;
CREATE TABLE Area (no INT AUTO_INCREMENT PRIMARY KEY, general_name VARCHAR(100), _type VARCHAR(50), year_name INT);
DROP TABLE IF EXISTS Zone;
CREATE TABLE Zone LIKE Area;
DROP TABLE IF EXISTS Country;
CREATE TABLE Country LIKE Area;
DROP TABLE IF EXISTS Quarter;
CREATE TABLE Quarter LIKE Area;
DROP TABLE IF EXISTS Week;
CREATE TABLE Week LIKE Area;
DROP PROCEDURE IF EXISTS area_all_get;
CREATE PROCEDURE area_all_get() SELECT * FROM Area;
DROP PROCEDURE IF EXISTS zone_all_get;
CREATE PROCEDURE zone_all_get() SELECT * FROM Zone;
DROP PROCEDURE IF EXISTS country_all_get;
CREATE PROCEDURE country_all_get() SELECT * FROM Country;
DROP PROCEDURE IF EXISTS quarter_all_get;
CREATE PROCEDURE quarter_all_get() SELECT * FROM Quarter;
DROP PROCEDURE IF EXISTS week_all_get;
CREATE PROCEDURE week_all_get() SELECT * FROM Week;

-- Stores and branches are read together (UNION), so they have the same number of columns.
DROP TABLE IF EXISTS stores_four;
CREATE TABLE stores_four (store_id INT AUTO_INCREMENT PRIMARY KEY, store_name VARCHAR(100), _type VARCHAR(50),
  country_id INT, year INT, group_id INT, calss_id INT, salesman_id INT);
DROP TABLE IF EXISTS branches_four;
CREATE TABLE branches_four (branch_id INT AUTO_INCREMENT PRIMARY KEY, branch_name VARCHAR(100), _type VARCHAR(50),
  country_id INT, year INT, kitchen_id INT, cat_id INT, salesman_id INT);
DROP TABLE IF EXISTS users_four;
CREATE TABLE users_four (user_id INT AUTO_INCREMENT PRIMARY KEY, user_name VARCHAR(100), _type VARCHAR(50),
  country_id INT, year INT, kitchen_id INT, cat_id INT, salesman_id INT);

DROP TABLE IF EXISTS journal_voucher_details_four;
CREATE TABLE journal_voucher_details_four (cat_id INT);
DROP TABLE IF EXISTS cash_box_details_four;
CREATE TABLE cash_box_details_four (cat_id INT);
DROP TABLE IF EXISTS item_units_four;
CREATE TABLE item_units_four (unt_id INT);
DROP TABLE IF EXISTS item_taxes_four;
CREATE TABLE item_taxes_four (tax_id INT);
DROP TABLE IF EXISTS table_map_four;
CREATE TABLE table_map_four (tbl_id INT);
DROP TABLE IF EXISTS user_permissions_four;
CREATE TABLE user_permissions_four (comp_id INT);
DROP TABLE IF EXISTS account_group_four;
CREATE TABLE account_group_four (cat_id INT AUTO_INCREMENT PRIMARY KEY, cat_name VARCHAR(100), category_type INT,
  _state VARCHAR(1) NOT NULL DEFAULT '1');
DROP TABLE IF EXISTS yearstbl;
CREATE TABLE yearstbl (period_id INT AUTO_INCREMENT PRIMARY KEY, year INT);
DROP TABLE IF EXISTS pos_points_four;
CREATE TABLE pos_points_four (no INT AUTO_INCREMENT PRIMARY KEY, point_id INT AS (no), point_name VARCHAR(100),
  _type VARCHAR(50), year_name INT, point_rec_no INT, branch_id INT, year INT);

-- int_replace holds what a salesman's stores get set to (salesman_id=<sal_id>).
DROP TABLE IF EXISTS salesman_four;
CREATE TABLE salesman_four (_id INT AUTO_INCREMENT PRIMARY KEY, sal_id INT, sal_name VARCHAR(100),
  salses_man_percent_per_store DECIMAL(18,4), order_percent_per_store DECIMAL(18,4),
  receipt_percent_per_store DECIMAL(18,4), customers_per_store VARCHAR(100), store_id INT, salsesman_id INT,
  _state VARCHAR(1) NOT NULL DEFAULT '1', int_replace VARCHAR(100));
DROP PROCEDURE IF EXISTS salesman_ADD;
DELIMITER //
CREATE PROCEDURE salesman_ADD(IN _sal_id INT, IN _sal_name VARCHAR(100), IN _sal_per DECIMAL(18,4),
  IN _order_per DECIMAL(18,4), IN _reciept_per DECIMAL(18,4))
BEGIN
  INSERT INTO salesman_four (sal_id, sal_name, salses_man_percent_per_store, order_percent_per_store,
    receipt_percent_per_store, int_replace)
  VALUES (_sal_id, _sal_name, _sal_per, _order_per, _reciept_per, CONCAT('salesman_id=', _sal_id));
  SELECT LAST_INSERT_ID();
END //
DELIMITER ;
DROP PROCEDURE IF EXISTS salesman_UPDATE;
CREATE PROCEDURE salesman_UPDATE(IN __id INT, IN _sal_name VARCHAR(100), IN _sal_id INT, IN _sal_per DECIMAL(18,4),
  IN _order_per DECIMAL(18,4), IN _reciept_per DECIMAL(18,4))
  UPDATE salesman_four SET sal_name = _sal_name, sal_id = _sal_id, salses_man_percent_per_store = _sal_per,
    order_percent_per_store = _order_per, receipt_percent_per_store = _reciept_per,
    int_replace = CONCAT('salesman_id=', _sal_id)
  WHERE sal_id = __id;

DROP TABLE IF EXISTS table_four;
CREATE TABLE table_four (tbl_id INT AUTO_INCREMENT PRIMARY KEY, tbl_name VARCHAR(100));
DROP TABLE IF EXISTS kitchen_four;
CREATE TABLE kitchen_four (kitchen_id INT AUTO_INCREMENT PRIMARY KEY, kitchen_name VARCHAR(100));
DROP TABLE IF EXISTS taxes_four;
CREATE TABLE taxes_four (tax_id INT AUTO_INCREMENT PRIMARY KEY, tax_name VARCHAR(100), formula VARCHAR(200),
  _type INT, multi_tax INT);
DROP TABLE IF EXISTS main_group_four;
CREATE TABLE main_group_four (main_group_id INT AUTO_INCREMENT PRIMARY KEY, parent_id INT,
  main_group_name VARCHAR(100), sub_count INT);
DROP TABLE IF EXISTS item_class_four;
CREATE TABLE item_class_four (class_id INT AUTO_INCREMENT PRIMARY KEY, master_no INT, class_name VARCHAR(100),
  serial_num INT, class_status INT, section_lvl1 INT, section_lvl2 INT, section_lvl3 INT, section_lvl4 INT);
DROP TABLE IF EXISTS currency_four;
CREATE TABLE currency_four (no INT AUTO_INCREMENT PRIMARY KEY, currency_name VARCHAR(100), year_name INT,
  curr_buy DECIMAL(18,4), curr_sell DECIMAL(18,4), currency_no INT, curr_other DECIMAL(18,4),
  curr_arabic VARCHAR(100), _type VARCHAR(50));
