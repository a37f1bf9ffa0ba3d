#!/usr/bin/env bash
# Starts what the tests and the example need on this machine: MariaDB (when it is not running), the
# finance database laid anew from src/FinDataLib/FINData.sql with its user and IntConfig row, and
# the ALLPS stand-in (stubs/allps) on the port in its data file. stubs/stop.sh ends the stand-in.
set -eu
here=$(cd "$(dirname "$0")" && pwd)
if ! mysqladmin ping --silent >/dev/null 2>&1; then
  mkdir -p /run/mysqld && chown mysql:mysql /run/mysqld
  (mysqld_safe --user=mysql >/dev/null 2>&1 &)
  for i in $(seq 60); do mysqladmin ping --silent >/dev/null 2>&1 && break; sleep 1; done
fi
mysql <<SQL
DROP DATABASE IF EXISTS findata;
CREATE DATABASE findata;
CREATE USER IF NOT EXISTS 'fin'@'localhost' IDENTIFIED BY 'fin';
CREATE USER IF NOT EXISTS 'fin'@'127.0.0.1' IDENTIFIED BY 'fin';
GRANT ALL ON findata.* TO 'fin'@'localhost';
GRANT ALL ON findata.* TO 'fin'@'127.0.0.1';
USE findata;
SOURCE $here/../src/FinDataLib/FINData.sql;
INSERT INTO IntConfig VALUES ('ORG01', 'BR001', 'finadmin', 'fin-secret', 'backoffice', 'FinAdmin', 'LayBy', '1.0');
SQL
bash "$here/stop.sh"
dotnet build "$here/allps" -c Release -o "$here/allps/bin/out" -v q -nologo >/dev/null
(nohup dotnet "$here/allps/bin/out/allps.dll" "$here/allps/allps.xml" >"$here/allps/bin/allps.log" 2>&1 & echo $! >"$here/allps/bin/allps.pid")
port=$(grep -o 'port="[0-9]*"' "$here/allps/allps.xml" | tr -dc 0-9)
for i in $(seq 30); do (exec 3<>/dev/tcp/127.0.0.1/$port) 2>/dev/null && exit 0; sleep 1; done
echo "the ALLPS stand-in did not start" >&2; exit 1
