#!/usr/bin/env bash
# Builds everything and runs every test: starts MariaDB when it isn't running, creates the
# databases and the user the tests connect as, loads the schemas, then runs xunit under xvfb.
set -euo pipefail
cd "$(dirname "$0")/.."
export MONO_IOMAP=all
# The program was written for MySQL on Windows, where table names are not case-sensitive.
cnf=/etc/mysql/mariadb.conf.d/99-backend.cnf
if [ ! -f "$cnf" ]; then
  printf '[mysqld]\nlower_case_table_names=1\n' > "$cnf"
  mysqladmin shutdown >/dev/null 2>&1 || true
fi
if ! mysqladmin ping >/dev/null 2>&1; then
  (service mariadb start || (mysqld_safe >/dev/null 2>&1 &)) >/dev/null 2>&1 || true
  for _ in $(seq 60); do mysqladmin ping >/dev/null 2>&1 && break; sleep 1; done
fi
mysql -uroot <<'SQL'
CREATE DATABASE IF NOT EXISTS backend CHARACTER SET utf8mb4;
CREATE DATABASE IF NOT EXISTS app_db CHARACTER SET utf8mb4;
CREATE DATABASE IF NOT EXISTS config CHARACTER SET utf8mb4;
CREATE USER IF NOT EXISTS 'backend'@'localhost' IDENTIFIED BY 'backend';
CREATE USER IF NOT EXISTS 'backend'@'127.0.0.1' IDENTIFIED BY 'backend';
GRANT ALL ON backend.* TO 'backend'@'localhost';
GRANT ALL ON backend.* TO 'backend'@'127.0.0.1';
GRANT ALL ON app_db.* TO 'backend'@'localhost';
GRANT ALL ON app_db.* TO 'backend'@'127.0.0.1';
GRANT ALL ON config.* TO 'backend'@'localhost';
GRANT ALL ON config.* TO 'backend'@'127.0.0.1';
-- The debit back end reads the linked server as the user its code names.
CREATE USER IF NOT EXISTS '<db_user>'@'localhost' IDENTIFIED BY '<db_password>';
CREATE USER IF NOT EXISTS '<db_user>'@'127.0.0.1' IDENTIFIED BY '<db_password>';
GRANT SELECT ON backend.* TO '<db_user>'@'localhost';
GRANT SELECT ON backend.* TO '<db_user>'@'127.0.0.1';
SET GLOBAL log_bin_trust_function_creators = 1;
SQL
for f in 001_MODEL/db/mysql/*.sql; do mysql -uroot backend < "$f"; done
[ -f 002_ONLINETADAWOLE/db/remote.sql ] && mysql -uroot app_db < 002_ONLINETADAWOLE/db/remote.sql
[ -f 002_ONLINETADAWOLE/db/local.sql ] && mysql -uroot config < 002_ONLINETADAWOLE/db/local.sql
xvfb-run -a -s "-screen 0 1280x1024x24 -noreset" dotnet test tests/Tests.csproj
