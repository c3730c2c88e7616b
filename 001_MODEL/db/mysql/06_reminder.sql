-- Reminders (DAL_MYSQL.DAL_REMINDER).
DROP TABLE IF EXISTS reminders;
CREATE TABLE reminders (
  r_id INT AUTO_INCREMENT PRIMARY KEY,
  r_date DATETIME,
  r_time DATETIME,
  description TEXT,
  disease VARCHAR(200),
  mobile CHAR(1),
  created_by INT,
  created_on DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  msg TEXT
);
