-- Log entries written by LOG_ADD and read by DAL_MYSQL.DAL_LOGS.LOGS_GET with the user's name.
DROP TABLE IF EXISTS setup_logs;
CREATE TABLE setup_logs (
  n_id INT AUTO_INCREMENT PRIMARY KEY,
  str_user_machine_id VARCHAR(100),
  str_user_id VARCHAR(100),
  d_date_created DATETIME,
  str_pc_name VARCHAR(100),
  user_id INT,
  d_date_updated DATETIME,
  station_cd VARCHAR(50),
  kind VARCHAR(50),
  description TEXT
);

DROP TABLE IF EXISTS system_users;
CREATE TABLE system_users (
  user_id INT PRIMARY KEY,
  user_name VARCHAR(100)
);

DROP PROCEDURE IF EXISTS LOG_ADD;
CREATE PROCEDURE LOG_ADD(IN in_user_machine_id VARCHAR(100), IN in_user_id VARCHAR(100), IN in_pc_name VARCHAR(100),
  IN in_entered_user INT, IN in_kind VARCHAR(50), IN in_description TEXT, IN in_station_cd VARCHAR(50))
  INSERT INTO setup_logs (str_user_machine_id, str_user_id, d_date_created, str_pc_name, user_id, d_date_updated, station_cd, kind, description)
  VALUES (in_user_machine_id, in_user_id, NOW(), in_pc_name, in_entered_user, NOW(), in_station_cd, in_kind, in_description);
