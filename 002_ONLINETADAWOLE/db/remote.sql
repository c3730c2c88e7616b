-- The remote database (app_db) that ONLINE_TADAWOLE copies from.
DROP TABLE IF EXISTS support_files;
CREATE TABLE support_files (id_pk INT PRIMARY KEY, name VARCHAR(200), url VARCHAR(500), add_date DATETIME, is_fix INT NOT NULL DEFAULT 0);
DROP TABLE IF EXISTS support_post;
CREATE TABLE support_post (id_pk INT PRIMARY KEY, title VARCHAR(200), subject TEXT, add_date DATETIME, is_fix INT NOT NULL DEFAULT 0);
DROP TABLE IF EXISTS support_version;
CREATE TABLE support_version (ver_dolar INT);
DROP TABLE IF EXISTS support_price_post;
CREATE TABLE support_price_post (sup_date DATETIME, last_update_no INT);
