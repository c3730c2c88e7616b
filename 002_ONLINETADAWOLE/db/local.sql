-- The local database (config.mdb; on this machine the MariaDB database config) that ONLINE_TADAWOLE fills.
DROP TABLE IF EXISTS settings;
CREATE TABLE settings (st_name VARCHAR(100), st_value VARCHAR(500));
DROP TABLE IF EXISTS support_files;
CREATE TABLE support_files (id_pk INT PRIMARY KEY, name1 VARCHAR(200), url VARCHAR(500), add_date DATETIME);
DROP TABLE IF EXISTS support_post;
CREATE TABLE support_post (id_pk INT PRIMARY KEY, title VARCHAR(200), subject TEXT, add_date DATETIME);
DROP TABLE IF EXISTS support_version;
CREATE TABLE support_version (ver INT);
INSERT INTO support_version VALUES (0);
DROP TABLE IF EXISTS support_price_post;
CREATE TABLE support_price_post (sup_date DATETIME, last_update_no INT);
INSERT INTO support_price_post VALUES (NULL, 0);
