#!/usr/bin/env bash
# Stand-in for SQL Server on this machine (see README): starts MariaDB (Debian's mariadb-server),
# makes the database and login that web.config names anew, loads db/*.sql, then builds and starts
# the TDS stand-in in stubs/TdsServer on 127.0.0.1. Run again, it starts clean.
set -euo pipefail
root=$(cd "$(dirname "$0")/.." && pwd)
DB=${DB_NAME:-backend}
PORT=${TDS_PORT:-1433}
LOG=${TDS_LOG:-/tmp/tds-server.log}
PIDFILE=${TDS_PIDFILE:-/tmp/tds-server-$PORT.pid}

if ! mariadb-admin ping --silent >/dev/null 2>&1; then
  mkdir -p /run/mysqld && chown mysql:mysql /run/mysqld
  [ -d /var/lib/mysql/mysql ] || mariadb-install-db --user=mysql >/dev/null
  (setsid mariadbd-safe --user=mysql --bind-address=127.0.0.1 --port=3306 >/dev/null 2>&1 &)
  for _ in $(seq 120); do mariadb-admin ping --silent >/dev/null 2>&1 && break; sleep 0.5; done
fi

mariadb -uroot <<SQL
DROP DATABASE IF EXISTS \`$DB\`;
CREATE DATABASE \`$DB\` CHARACTER SET utf8mb4 COLLATE utf8mb4_general_ci;
CREATE USER IF NOT EXISTS 'backend'@'localhost' IDENTIFIED BY 'backend';
CREATE USER IF NOT EXISTS 'backend'@'127.0.0.1' IDENTIFIED BY 'backend';
GRANT ALL ON \`$DB\`.* TO 'backend'@'localhost';
GRANT ALL ON \`$DB\`.* TO 'backend'@'127.0.0.1';
SQL
for f in "$root"/db/*.sql; do
  [ -e "$f" ] || continue
  mariadb -uroot --default-character-set=utf8mb4 "$DB" < "$f"
done

# Stop the stand-in this script started before (by the pid it wrote), then build and start it anew.
if [ -s "$PIDFILE" ] && kill -0 "$(cat "$PIDFILE")" 2>/dev/null; then
  kill "$(cat "$PIDFILE")"
  for _ in $(seq 40); do kill -0 "$(cat "$PIDFILE")" 2>/dev/null || break; sleep 0.25; done
fi
dotnet build "$root/stubs/TdsServer/TdsServer.csproj" -c Release -o "$root/stubs/TdsServer/bin/out" -nologo -v q >/dev/null
setsid dotnet "$root/stubs/TdsServer/bin/out/TdsServer.dll" "$PORT" 127.0.0.1 3306 >"$LOG" 2>&1 </dev/null &
echo $! >"$PIDFILE"
for _ in $(seq 120); do
  (echo >"/dev/tcp/127.0.0.1/$PORT") 2>/dev/null && exit 0
  sleep 0.5
done
echo "TDS stand-in did not start; see $LOG" >&2
exit 1
